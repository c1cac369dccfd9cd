// Stand-in for ootii MotionTooltipAttribute: the editor tooltip of a motion or of one of its properties.
using System;

namespace com.ootii.AI.Controllers
{
    public class MotionTooltipAttribute : Attribute
    {
        internal string Tooltip { get; private set; }

        public MotionTooltipAttribute(string rTooltip) { Tooltip = rTooltip; }
    }
}
