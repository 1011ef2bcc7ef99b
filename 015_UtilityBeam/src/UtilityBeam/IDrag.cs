using Grand;

namespace UtilityBeam
{
    /// <summary>A rebar view that can be shifted by a vector (its bars and hooks move together).</summary>
    public interface IDrag
    {
        void Drag(Vector3d v);
    }
}
