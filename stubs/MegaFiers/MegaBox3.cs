// Stand-in for MegaFiers' MegaBox3, the bounding box of a modified mesh: plain; MegaModContext only holds one.
public class MegaBox3
{
}
