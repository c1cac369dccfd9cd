// Stand-in for ootii MotionControllerLayer: a layer of motions; the stand-in keeps only the animator layer it drives.
namespace com.ootii.AI.Controllers
{
    public class MotionControllerLayer
    {
        public int AnimatorLayerIndex { get; set; }
    }
}
