namespace Jalrinor.Boxing
{
    /// <summary>
    /// A ring of the gallery; a locked one is offered in the shop.
    /// </summary>
    public class Scene
    {
        public string UID;
        public string Name;
        public bool Locked;
    }
}
