/*
 * Maps each ProjectionType to one shared Projection object, built once in the static constructor
 * and looked up through an extension method, so callers write projectionType.Projection(). Several
 * types reuse the same projection class with different parameters.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
    public static class ProjectionUtil
    {
        /// <summary>
        /// Written only by the static constructor and only read afterwards; each value is one
        /// instance handed to every caller, so changing its properties affects all later lookups of
        /// that type.
        /// </summary>
        static Dictionary<ProjectionType, Projection> projections = new Dictionary<ProjectionType, Projection>();
        
        /// <summary>
        /// Indexes the dictionary directly, so a ProjectionType with no entry below throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        public static Projection Projection(this ProjectionType projectionType)
        {
            return projections[projectionType];
        }
        
        static ProjectionUtil()
        {
            projections[ProjectionType.SphericalMercator] = new SphericalMercator();
            projections[ProjectionType.Mercator] = new Mercator();
            projections[ProjectionType.ObliqueMercator] = new ObliqueMercator();
            //	standardParallel - The geodetic latitude of the standard parallels(s) on which this projection is based.
            projections[ProjectionType.Lambert] = new CylindricalEqualArea() { StandardParallel = 0, LongitudeOrigin = 0 };
            // These cylindrical equal-area entries differ only in StandardParallel, for example 30
            // here against 0 for Lambert.
            projections[ProjectionType.Behrmann] = new CylindricalEqualArea() { StandardParallel = 30, LongitudeOrigin = 0 };
            projections[ProjectionType.TristanEdwards] = new CylindricalEqualArea() { StandardParallel = 37.383, LongitudeOrigin = 0 };
            projections[ProjectionType.Peters] = new CylindricalEqualArea() { StandardParallel = 44.138, LongitudeOrigin = 0 };
            projections[ProjectionType.GallOrthographic] = new CylindricalEqualArea() { StandardParallel = 45, LongitudeOrigin = 0 };
            projections[ProjectionType.Balthasart] = new CylindricalEqualArea() { StandardParallel = 50, LongitudeOrigin = 0 };
            projections[ProjectionType.MillerCylindrical] = new MillerCylindrical() { CentralMeridian = 0  };
            // Equirectangular and the Miller37, Miller43 and Miller50 entries share
            // CylindricalEquidistant and differ only in StandardParallel.
            projections[ProjectionType.Equirectangular] = new CylindricalEquidistant() { StandardParallel = 0, CentralMeridian = 0};
            projections[ProjectionType.Miller37] = new CylindricalEquidistant() { StandardParallel = 37.5, CentralMeridian = 0};
            projections[ProjectionType.Miller43] = new CylindricalEquidistant() { StandardParallel = 43, CentralMeridian = 0 };
            projections[ProjectionType.Miller50] = new CylindricalEquidistant() { StandardParallel = 50, CentralMeridian = 0 };
        }
    }
}
