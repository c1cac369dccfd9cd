using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A rail split: the track that leads on from it is the switched track while the split is on,
    /// else the straight one. Flipping it changes where a cart that reaches it goes next.
    /// </summary>
    public class MineRailSplitBehaviour : ISplineBehaviour
    {
        [SerializeField] private bool _isOn = false;
        [SerializeField] private ISplineBehaviour _straightSpline;
        [SerializeField] private ISplineBehaviour _switchedSpline;

        public bool IsOn
        {
            get { return _isOn; }
            set { _isOn = value; }
        }

        public override ISpline ISpline
        {
            get { return _isOn ? _switchedSpline.ISpline : _straightSpline.ISpline; }
        }
    }
}
