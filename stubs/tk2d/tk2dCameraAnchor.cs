// Stands in for 2D Toolkit (tk2d): the camera anchor, which prints its pixel offset when it is set.
using System;
using System.Globalization;
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour {

	private Vector2 anchorOffsetPixels;

	public Vector2 AnchorOffsetPixels {
		get { return anchorOffsetPixels; }
		set {
			anchorOffsetPixels = value;
			Console.WriteLine("camera " + gameObject.name + " offset "
				+ value.x.ToString(CultureInfo.InvariantCulture) + " "
				+ value.y.ToString(CultureInfo.InvariantCulture));
		}
	}
}
