// Stands in for 2D Toolkit (tk2d): the text mesh, which prints its text instead of drawing it.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {

	public string text;

	public void Commit() {
		Console.WriteLine("text " + gameObject.name + ": " + text);
	}
}
