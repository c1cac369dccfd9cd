/// <summary>
/// Makes the resources of a scene; ResourceFactoryBehaviour hands one out.
/// </summary>
public interface IResourceFactory
{
}
