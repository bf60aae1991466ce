/*
 * Component holding a vehicle's camera view settings: look-at point, distance, height, damping,
 * minimums and driver view.
 */
using UnityEngine;

namespace EVP
{
	public class VehicleViewConfig : MonoBehaviour
	{
		public Transform lookAtPoint;
		public float viewDistance = 10;
		public float viewHeight = 3.5f;
		public float viewDamping = 3.0f;
		public float viewMinDistance = 3.8f;
		public float viewMinHeight;
		public Transform driverView;
	}
}
