/*
 * Groups the six particle systems that WakeControl keeps for one user index: wakes, big wakes,
 * impacts and three explosion layers.
 */
namespace adrift
{
    public class WakeStorage
    {
        public WakeParticleSystem wakeParticles;
        public WakeParticleSystem bigWakeParticles;
        public WakeParticleSystem impactParticles;
        public WakeParticleSystem explosion1Particles;
        public WakeParticleSystem explosion2Particles;
        public WakeParticleSystem explosion3Particles;


    }
}
