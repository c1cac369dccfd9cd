/// <summary>
/// Selects a weight colour channel or None, and a normal calculation method, either Unity or Mega.
/// </summary>
public enum MegaWeightChannel {Red, Green, Blue, Alpha, None}
public enum MegaNormalMethod {Unity, Mega}
