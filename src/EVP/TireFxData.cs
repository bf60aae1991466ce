/*
 * Holds per-tire effect state: last mark index, renderer, emitter, and particle and slip timings.
 */
using UnityEngine;

namespace EVP
{
	public class TireFxData
	{
		public int lastMarksIndex = -1;
		public float lastParticleTime = -1.0f;
		public TireMarksRenderer lastRenderer;
		public float marksDelta;
		public TireParticleEmitter lastEmitter;
		public float slipTime;
	}
	
}
