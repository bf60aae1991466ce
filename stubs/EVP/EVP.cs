// A plain stand-in for three classes of the vehicle package (namespace EVP): src/ only turns the
// camera controller on and off and names the other two as field types.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour { }

    public class TireMarksRenderer : MonoBehaviour { }

    public class TireParticleEmitter : MonoBehaviour { }
}
