/*
 * Declares one accessor that returns a List of Vessel objects.
 */
using System.Collections.Generic;

namespace adrift
{
    public interface IVesselInterface
    {

        List<Vessel> GetVessels();
    }
}
