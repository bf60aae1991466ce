/*
 * Contract for objects that react when a collider enters their trigger.
 */
using UnityEngine;

public interface IwayPoints{

	void OnTriggerEnter (Collider collider);
}
