/*
 * Serializable list pairing each ParticleSystem with its renderer, exposed through a read-write
 * data property.
 */
using UnityEngine;

public class Cparticles : MonoBehaviour
{
    [SerializeField] Cdata[] _data;

    [System.Serializable]
    public class Cdata
    {
        public ParticleSystem sys;
        public ParticleSystemRenderer renderer;
    }

    public Cdata[] data {
        get { return _data; }
        set { _data = value; }
    }
}
