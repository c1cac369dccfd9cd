/*
 * Serializable named list of connectors that DPPuzzleBehaviour links back to each connector.
 */
using System.Collections.Generic;

[System.Serializable]
public class DPWire {

	public string wireName;
	public List<DPWireConnector> connectors;
}
