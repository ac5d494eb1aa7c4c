/*
 * Starts a flash on a target by adding a Flash component and passing it the flash count and
 * interval.
 */
using UnityEngine;

public class Effects : MonoBehaviour
{
	public static void Flash(Transform _target, float _flashes = 0, float _interval = 0.15f)
	{
		Flash flash = _target.gameObject.AddComponent<Flash>();
		
		flash.flashes = _flashes;
		flash.interval = _interval;
	}
}
