/*
 * Holds the result of one sprite slice: the object that was cut, the world points where the cut
 * entered and left it, and the child objects produced.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteSlicer2DSliceInfo {

	private List<GameObject> m_ChildObjects = new List<GameObject>();

	public GameObject SlicedObject { get; set; }
	public Vector2 SliceEnterWorldPosition { get; set; }
	public Vector2 SliceExitWorldPosition { get; set; }

	public List<GameObject> ChildObjects {
		get { return m_ChildObjects; }
		set { m_ChildObjects = value; }
	}

}
