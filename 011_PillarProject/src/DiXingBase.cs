/*
 * Defines a base for solids that find the 3D point lying over a 2D point. GetPointAt rejects
 * points outside GetBound, then asks each face in turn, using FaceCount and the indexer that
 * subclasses override.
 */
using System;

using Grand;
using Snow;
using Forming;

namespace PillarProject
{
    abstract class DiXingBase : Entity
    {
        /// <summary>Draws the solid in the 3D view (DiXing3DForm through Frustrum3D).</summary>
        public abstract void Draw3D(Snow.Geometry g);

        /// <summary>
        /// The default of zero faces makes GetPointAt return null for any point inside the bound.
        /// </summary>
        virtual internal int FaceCount
        {
            get
            {
                return 0;
            }
        }

        virtual internal ViewFace this[int index]
        {
            get
            {
                throw new Exception("DiXing::this[index] savnet eksisterer");
            }
        }

        /// <summary>
        /// The base version throws, so GetPointAt works only on subclasses that override it.
        /// </summary>
        virtual internal Bound2d GetBound()
        {
            throw new Exception("DiXingBase::GetBound() savnet eksisterer");
        }

        internal Point3d? GetPointAt(Point2d pt)
        {
            if (!GetBound().Contain(pt))
            {
                return null;
            }
            // The first face returning a point wins, so lower indexes take precedence where faces
            // overlap.
            for (int i = 0; i < FaceCount; i++)
            {
                Point3d? p = this[i].GetPointAtFace(pt);
                if (p != null)
                {
                    return p.Value;
                }
            }
            return null;
        }
    }
}
