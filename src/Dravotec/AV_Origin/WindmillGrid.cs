/*
 * Models one windmill wiring grid as a path of cells that the player extends from the top-left
 * cell with directional puzzle input, summing each visited cell's voltage. After every Reset the
 * path starts at (0,0). It grows by moving to an adjacent unvisited cell and shrinks by moving
 * back onto the previous cell. The grid completes when the player pushes right off the last column
 * in row 1 while the sum equals the exit voltage. Changes are announced through reset, completed
 * and connections-changed events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Dravotec.AV_Origin
{
    public class WindmillGrid
    {
        private readonly int _gridWidth;
        private readonly int _gridHeight;

        /// <summary>
        /// Cell voltages are stored in row-major order: cell (x, y) sits at index y * width + x, so
        /// (2, 1) on a 3-wide grid is index 5.
        /// </summary>
        private readonly int[] _gridVoltages;
        private readonly int _exitVoltage;
        private readonly WindmillGridLocation[] _windmillGrid;

        /// <summary>
        /// Holds the visited cells in order. After Reset it always contains at least the start
        /// cell, because stepping back only happens when two or more cells are present.
        /// </summary>
        private readonly List<WindmillGridLocation> _path = new List<WindmillGridLocation>();

        private AudioClip directionMovementAudio;
        private AudioClip gridCompletedAudio;
        private AudioSource audioSource;

        /// <summary>
        /// These lists are static, so every grid instance shares them. OnSelectedUpdate repaints
        /// from them, and WindmillGridView clears blockOrder when a grid resets or completes.
        /// </summary>
        public static List<WindmillBlockBehaviour> blockOrder = new List<WindmillBlockBehaviour>();
        public static List<WindmillConnectorView> enabledWires = new List<WindmillConnectorView>();
        public static List<WindmillConnectorView> disabledWires = new List<WindmillConnectorView>();

        public WindmillGrid(int gridWidth, int gridHeight, int[] gridVoltages, int exitVoltage, AudioClip directionMovementAudio, AudioClip gridCompleteAudio, AudioSource audioSource)
        {
            if (gridVoltages == null)
            {
                throw new ArgumentNullException("gridVoltages");
            }
            // Rejects arrays whose length doesn't match the grid size; a 3 by 2 grid needs exactly
            // 6 voltages.
            if (gridVoltages.Length != gridWidth * gridHeight)
            {
                throw new ArgumentException("There need to width * height number of voltages.");
            }

            _gridWidth = gridWidth;
            _gridHeight = gridHeight;
            _gridVoltages = gridVoltages;
            _exitVoltage = exitVoltage;

            _windmillGrid = new WindmillGridLocation[_gridWidth * _gridHeight];
            for (int y = 0; y < _gridHeight; y++)
            {
                for (int x = 0; x < _gridWidth; x++)
                {
                    _windmillGrid[y * _gridWidth + x] = new WindmillGridLocation(x, y, _gridVoltages[y * _gridWidth + x]);
                }
            }

            this.directionMovementAudio = directionMovementAudio;
            gridCompletedAudio = gridCompleteAudio;
            this.audioSource = audioSource;

            // Seeds the path with the start cell and raises the reset event during construction,
            // before any handler can be attached.
            Reset();
        }

        public int TotalVoltage { get; private set; }

        public event ContextEventHandler<WindmillGrid> OnResetEvent;
        public event ContextEventHandler<WindmillGrid> OnCompletedEvent;
        public event ContextEventHandler<WindmillGrid> OnConnectionsChangedEvent;

        public void Reset()
        {
            _path.Clear();
            TotalVoltage = 0;
            AddNode(GetNodeAt(0, 0));

            EventHelper.RaiseEvent(this, OnResetEvent);
        }

        /// <summary>
        /// Checks whether the two cells appear consecutively anywhere in the path, in either order.
        /// With path (0,0),(1,0),(1,1), the pair (1,1)-(1,0) is connected but (0,0)-(1,1) is not.
        /// </summary>
        public bool HasConnection(int node1X, int node1Y, int node2X, int node2Y)
        {
            for (int i = 1; i < _path.Count; i++)
            {
                WindmillGridLocation previousNode = _path[i - 1];
                WindmillGridLocation currentNode = _path[i];

                bool isConnected = (previousNode.X == node1X && previousNode.Y == node1Y && currentNode.X == node2X && currentNode.Y == node2Y) ||
                                   (previousNode.X == node2X && previousNode.Y == node2Y && currentNode.X == node1X && currentNode.Y == node1Y);
                if (isConnected)
                {
                    return true;
                }
            }

            return false;
        }

        public void OnSelectedUpdate()
        {
            WindmillGridLocation lastNode = _path[_path.Count - 1];

            // Only one direction is handled per call, checked in the order left, right, up, down.
            // Y grows downwards, so up subtracts 1.
            if (PuzzleInput.IsLimitedPuzzleLeft())
            {
                TryMoveTo(lastNode.X - 1, lastNode.Y);
            }
            else if (PuzzleInput.IsLimitedPuzzleRight())
            {
                TryMoveTo(lastNode.X + 1, lastNode.Y);
            }
            else if (PuzzleInput.IsLimitedPuzzleUp())
            {
                TryMoveTo(lastNode.X, lastNode.Y - 1);
            }
            else if (PuzzleInput.IsLimitedPuzzleDown())
            {
                TryMoveTo(lastNode.X, lastNode.Y + 1);
            }

            // Wire and block materials are reapplied on every call, whether or not a move
            // happened.
            for (int i = 0; i < disabledWires.Count; i++)
            {
                disabledWires[i].ChangeBlockMaterial(false);
            }

            for (int i = 0; i < enabledWires.Count; i++)
            {
                enabledWires[i].ChangeBlockMaterial(true);
            }

            if (blockOrder.Count > 0)
            {
                blockOrder[blockOrder.Count - 1].SetLastSelectedMat();
            }
        }

        private void TryMoveTo(int x, int y)
        {
            // The exit is the position just right of the last column in row 1. This check runs
            // before the bounds check, so reaching the exit raises completion and the move is then
            // discarded as out of range. With width 4 and exit voltage 12, pressing right from
            // (3,1) while TotalVoltage is 12 completes the grid.
            if (y == 1 && x == _gridWidth && TotalVoltage == _exitVoltage)
            {
                PlayAudioClip(gridCompletedAudio);
                EventHelper.RaiseEvent(this, OnCompletedEvent);
            }


            if (x < 0 || x >= _gridWidth)
                return;

            if (y < 0 || y >= _gridHeight)
                return;

            WindmillGridLocation locationToMoveTo = GetNodeAt(x, y);

            // A step onto an unvisited cell plays the movement sound here. A step back onto the
            // previous cell plays it in the branch below instead, and a step onto any other
            // visited cell is ignored silently.
            if (!_path.Contains(locationToMoveTo))
            {
                PlayAudioClip(directionMovementAudio);
            }

            if (_path.Count > 1)
            {
                WindmillGridLocation backLocation = _path[_path.Count - 2];

                bool isGoingBack = backLocation.X == x && backLocation.Y == y;
                if (isGoingBack)
                {
                    RemoveLastNode();
                    PlayAudioClip(directionMovementAudio);
                    return;
                }
            }

            if (!_path.Contains(locationToMoveTo))
            {
                AddNode(locationToMoveTo);
            }
        }

        private void RemoveLastNode()
        {
            WindmillGridLocation lastNode = _path[_path.Count - 1];
            // Every add and every remove adjusts TotalVoltage, which keeps it equal to the sum of
            // the path's cell voltages.
            TotalVoltage -= lastNode.Voltage;
            _path.RemoveAt(_path.Count - 1);
            EventHelper.RaiseEvent(this, OnConnectionsChangedEvent);
        }

        private void AddNode(WindmillGridLocation node)
        {
            TotalVoltage += node.Voltage;
            _path.Add(node);
            EventHelper.RaiseEvent(this, OnConnectionsChangedEvent);
        }

        private WindmillGridLocation GetNodeAt(int x, int y)
        {
            if (x < 0 || x >= _gridWidth)
            {
                throw new ArgumentNullException("x");
            }
            if (y < 0 || y >= _gridHeight)
            {
                throw new ArgumentNullException("y");
            }

            return _windmillGrid[y * _gridWidth + x];
        }

        private class WindmillGridLocation
        {
            public WindmillGridLocation(int x, int y, int voltage)
            {
                this.X = x;
                this.Y = y;
                this.Voltage = voltage;
            }

            public int X { get; private set; }

            public int Y { get; private set; }

            public int Voltage { get; private set; }
        }

        private void PlayAudioClip(AudioClip clip)
        {
            if(audioSource != null && clip != null)
            {
                audioSource.PlayOneShot(clip);
            }
        }
    }
}
