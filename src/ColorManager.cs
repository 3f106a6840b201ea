/*
 * ColorList holds one palette: background, cylinder, and top and side colours for smashable and
 * solid pieces. ColorManager keeps one persistent instance, and SetRandomColor picks a palette
 * index and applies its background and cylinder colours. GetColorFromlocation reads the piece
 * colours from that same index, so pieces match the palette chosen by the last SetRandomColor.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable] public class ColorList
{
	public Color BGColor;
	[Space]
	public Color cylnder;
	[Space]
	public Color smashableTop;
	public Color smashableSide;
	[Space]
	public Color solidTop;
	public Color solidSide;
}

public class ColorManager : MonoBehaviour
{
	//Serializefeilds---------------
	public Material sky;

	public MeshRenderer cylnder;

	//-------------------------------

	private int index;

	public List<ColorList> colorLists = new List<ColorList>();

	public static ColorManager Instance { get; private set;}

	//Awake------------
	void Awake()
	{
		// A later copy, such as one from a reloaded scene, destroys itself so the first instance
		// stays.
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	//-----------------

	public void SetRandomColor()
	{
		index = GetRandomIndex ();

		sky.SetColor ("_DownColor", colorLists [index].BGColor);

		cylnder.material.color = colorLists [index].cylnder;
	}

	public Color GetColorFromlocation(PaletteManager.ColourLocation location)
	{
		// Black is returned for any location not matched below.
		Color selectedColor = Color.black;

		switch(location)
		{
		case PaletteManager.ColourLocation.SMASHABLE_SIDE:
			selectedColor = colorLists [index].smashableSide;
			break;
		case PaletteManager.ColourLocation.SMASHABLE_TOP:
			selectedColor = colorLists [index].smashableTop;
			break;
		case PaletteManager.ColourLocation.SOLID_SIDE:
			selectedColor = colorLists [index].solidSide;
			break;
		case PaletteManager.ColourLocation.SOLID_TOP:
			selectedColor = colorLists [index].solidTop;
			break;
		}

		return selectedColor;
	}

	private int GetRandomIndex()
	{
		int randomIndex = Random.Range (0, colorLists.Count);

		// The current index is rejected while there is more than one palette. Since index starts
		// at 0, with three palettes the first pick is always 1 or 2. With one palette, 0 is
		// returned again.
		if (randomIndex == index && colorLists.Count > 1) {
			return GetRandomIndex ();
		}

		return randomIndex;
	}
}
