/*
 * Holds a car's body material and wheel rims and registers itself as the static instance. Start
 * resolves the body renderer and swaps bodyMaterial for the renderer's own matching material.
 * UpdateDisks replaces all four rims with a new prefab and tracks the spawned copies so the next
 * call can destroy them.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CarResources : MonoBehaviour 
{	
	public Material bodyMaterial;
	public CarVisuals carVisuals;
	private DisksSizeParams disksParams;

	public Renderer bodyRenderer;

	public static CarResources instance;
	private List<Transform> oldrims;

	void Awake()
	{
		instance = this;
		oldrims = new List<Transform>();
		disksParams = gameObject.GetComponent<DisksSizeParams>();
	}

	void Start()
	{
		int idx = 0;
		if (bodyRenderer == null)
		{
			var transforms = GetComponentsInChildren<Transform>();
			// First throws if no child is named "body".
			bodyRenderer = transforms.First(obj => obj.name.Equals("body")).renderer;
		}
		var materials = bodyRenderer.materials;
		for (int i = 0; i < materials.Length; i++)
		{
			// Prefix match, so a renamed material instance still matches. If several match, the
			// last one wins, and idx stays 0 when none do.
			if (materials[i].name.StartsWith(bodyMaterial.name))
			{
				idx = i;
			}
		}

		foreach (var mat in bodyRenderer.materials)
		{
			mat.shader = Shader.Find(mat.shader.name);
		}
		
		// From here on, edits to bodyMaterial affect the material actually drawn on the body.
		bodyMaterial = bodyRenderer.materials[idx];
	}

	public void UpdateDisks(Transform prefab)
	{
		if (oldrims.Count > 0)
		{
			foreach (var rim in oldrims.ToArray())
			{
				Destroy(rim.gameObject);
			}
			oldrims.Clear();
		}
		// 0.85 is used when the car has no DisksSizeParams component.
		var frontSize = 0.85f;
		var rearSize = 0.85f;
		if (disksParams != null)
		{
			frontSize = disksParams.frontSize;
			rearSize = disksParams.rearSize;
		}
		oldrims.Add(SwapDisk(carVisuals.MeshFL, prefab, frontSize));
		oldrims.Add(SwapDisk(carVisuals.MeshFR, prefab, frontSize));
		oldrims.Add(SwapDisk(carVisuals.MeshRL, prefab, rearSize));
		oldrims.Add(SwapDisk(carVisuals.MeshRR, prefab, rearSize));
	}
	
    private Transform SwapDisk(Transform locator, Transform prefab, float size)
    {
		locator.RemoveChildren();		
        Transform t = NGUITools.AddChild(locator.gameObject, prefab.gameObject).transform;
		// Scales the locator, not the rim, so the size applies to everything under that wheel.
		t.parent.localScale = new Vector3(size, size, size);		
		return t;
    }

}
