// Replacement for the on-screen joystick package: named virtual axes and the joystick that
// registers its two axes while enabled. The host moves the stick by setting Value.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
	public class VirtualAxis
	{
		public string Name;
		public float Value;
		public VirtualAxis(string name) { Name = name; }
	}

	public static class CnInputManager
	{
		static Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
		public static void RegisterVirtualAxis(VirtualAxis axis) => axes[axis.Name] = axis;

		public static void UnregisterVirtualAxis(VirtualAxis axis)
		{
			if (axes.TryGetValue(axis.Name, out var a) && a == axis) axes.Remove(axis.Name);
		}

		public static float GetAxis(string name) => axes.TryGetValue(name, out var a) ? a.Value : 0;
	}

	public class SimpleJoystick : MonoBehaviour
	{
		public VirtualAxis HorizintalAxis, VerticalAxis;

		void OnEnable()
		{
			HorizintalAxis = HorizintalAxis ?? new VirtualAxis("Horizontal");
			VerticalAxis = VerticalAxis ?? new VirtualAxis("Vertical");
			CnInputManager.RegisterVirtualAxis(HorizintalAxis);
			CnInputManager.RegisterVirtualAxis(VerticalAxis);
		}

		void OnDisable()
		{
			CnInputManager.UnregisterVirtualAxis(HorizintalAxis);
			CnInputManager.UnregisterVirtualAxis(VerticalAxis);
		}
	}
}
