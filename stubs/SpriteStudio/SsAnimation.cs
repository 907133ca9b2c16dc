// Stand-in for SpriteStudio's player for Unity: the animation asset (SsAnimation, its part resources) and SsAssetDatabase.
using System.Collections.Generic;
using UnityEngine;

public class SsAnimation : Object
{
	public int EndFrame;
	SsPartRes[] _partList;
	// The copy that owns _partList: Instantiate copies the object, then the copy takes its own parts, as Unity copies an asset's data.
	object _owner;

	public SsAnimation(string animName, int frameCount, SsPartRes[] parts)
	{
		name = animName;
		EndFrame = frameCount - 1;
		_partList = parts;
		_owner = this;
	}

	public SsPartRes[] PartList
	{
		get
		{
			if (_owner != (object)this)
			{
				SsPartRes[] copy = new SsPartRes[_partList.Length];
				for (int i = 0; i < copy.Length; i++)
				{
					copy[i] = new SsPartRes(_partList[i].Name, _partList[i].UserValues);
				}
				_partList = copy;
				_owner = this;
			}
			return _partList;
		}
	}
}

public class SsImageFile
{
	// The placeholder image the parts are cut from (the art is absent).
	public int width = 2048;
	public int height = 2048;
}

public class SsPartRes
{
	public string Name;
	public SsImageFile imageFile = new SsImageFile();
	// Corners: 0 left-top, 1 right-top, 2 left-bottom, 3 right-bottom; v runs up the image.
	public Vector2[] UVs = new Vector2[4];
	public SsUserDataKeyFrame[] UserValues;

	public SsPartRes(string partName, SsUserDataKeyFrame[] userValues)
	{
		Name = partName;
		UserValues = userValues;
	}

	// The picture area moved and sized by the offsets, in pixels from the image's top-left.
	public void CalcUVs(int ofsX, int ofsY, int ofsW, int ofsH)
	{
		float w = imageFile.width;
		float h = imageFile.height;
		float l = ofsX / w;
		float r = (ofsX + ofsW) / w;
		float t = 1f - ofsY / h;
		float b = 1f - (ofsY + ofsH) / h;
		UVs[0] = new Vector2(l, t);
		UVs[1] = new Vector2(r, t);
		UVs[2] = new Vector2(l, b);
		UVs[3] = new Vector2(r, b);
	}
}

public class SsAssetDatabase : MonoBehaviour
{
	public List<SsAnimation> animList = new List<SsAnimation>();

	public SsAnimation GetAnime(string animName)
	{
		foreach (SsAnimation a in animList)
		{
			if (a.name == animName)
			{
				return a;
			}
		}
		Engine.Trace("anim missing " + animName);
		return null;
	}

	public void AddAnime(SsAnimation anim)
	{
		animList.Add(anim);
	}
}
