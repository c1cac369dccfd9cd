/*
 * Shows whether the grid connects the two nodes given by this connector's coordinates. After
 * SetGrid subscribes it, each connection change re-queries the grid and updates the material. It
 * also keeps static lists on WindmillGrid in step: the block order on connect and disconnect, and
 * membership in either the enabled or the disabled wire list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Dravotec.AV_Origin {
  public class WindmillConnectorView : BaseWindmillConnectorView {
    [SerializeField] int _node1X;
    [SerializeField] int _node1Y;
    [SerializeField] int _node2X;
    [SerializeField] int _node2Y;
    bool isConnected;
    WindmillGrid _grid;
    [SerializeField] List<WindmillBlockBehaviour> windmillBlockBehaviours = new List<WindmillBlockBehaviour>();

    public int Node1X {
      get {
        return _node1X;
      }
    }

    public int Node2X {
      get {
        return _node2X;
      }
    }

    public int Node1Y {
      get {
        return _node1Y;
      }
    }

    public int Node2Y {
      get {
        return _node2Y;
      }
    }

    public override void SetGrid(WindmillGrid grid) {
      if(grid == null) {
        throw new ArgumentNullException("grid");
      }

      _grid = grid;
      _grid.OnConnectionsChangedEvent += HandleConnectionsChangedEvent;
    }

    void OnDestroy() {
      if(_grid != null) {
        _grid.OnConnectionsChangedEvent -= HandleConnectionsChangedEvent;
      }
    }

    /// <summary>
    /// Sets every non-null listed block's material and IsConnected flag together.
    /// </summary>
    public void ChangeBlockMaterial(bool connected) {
      for(int i = 0; i < windmillBlockBehaviours.Count; i++) {
        if(windmillBlockBehaviours[i] != null) {
          windmillBlockBehaviours[i].ChangeMat(connected);
        }
      }
    }

    private void HandleConnectionsChangedEvent(WindmillGrid grid) {
      var wasConnected = isConnected;
      isConnected = grid.HasConnection(_node1X, _node1Y, _node2X, _node2Y);
      // On a fresh connection, appends the first of this connector's blocks not yet flagged
      // IsConnected to the shared block order.
      if(!wasConnected && isConnected) {
        for(int i = 0; i < windmillBlockBehaviours.Count; i++) {
          if(!windmillBlockBehaviours[i].IsConnected) {
            WindmillGrid.blockOrder.Add(windmillBlockBehaviours[i]);
            break;
          }
        }
      }

      // Keeps this connector in exactly one of the two static wire lists; the Contains checks stop
      // duplicates across repeated events.
      if(isConnected) {
        if(!WindmillGrid.enabledWires.Contains(this)) {
          WindmillGrid.enabledWires.Add(this);
        }
        if(WindmillGrid.disabledWires.Contains(this)) {
          WindmillGrid.disabledWires.Remove(this);
        }
      } else if(!isConnected) {
        if(WindmillGrid.enabledWires.Contains(this)) {
          WindmillGrid.enabledWires.Remove(this);
        }
        if(!WindmillGrid.disabledWires.Contains(this)) {
          WindmillGrid.disabledWires.Add(this);
        }
      }

      // On disconnection, removes the last entry of the shared order, whichever connector added
      // it.
      if(wasConnected && !isConnected) {
        if(WindmillGrid.blockOrder.Count > 0) {
          WindmillGrid.blockOrder.Remove(WindmillGrid.blockOrder[WindmillGrid.blockOrder.Count - 1]);
        }
      }
      SetConnected(isConnected);
    }
  }
}
