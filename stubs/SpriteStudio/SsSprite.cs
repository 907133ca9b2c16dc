// Stand-in for SpriteStudio's player for Unity: SsSprite (plays an SsAnimation frame by frame) and its SsPart.
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	public AnimationCallback AnimationFinished;
	// Loops to play; 0 loops for ever.
	public int PlayCount;
	public bool _uvChanged;
	public Material[] _materials;
	SsAnimation _anim;
	SsPart[] _parts;
	int _frame;
	// First frame whose user-data keys are not yet fired.
	int _next;
	int _loops;
	bool _playing;

	void Awake()
	{
		// The plug-in's sprite requires a mesh renderer.
		if (GetComponent<Renderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}
	}

	public SsAnimation Animation
	{
		get { return _anim; }
		set
		{
			_anim = value;
			_frame = _next = _loops = 0;
			_parts = null;
			_materials = null;
			if (value == null)
			{
				return;
			}
			_materials = new Material[] { new Material(Shader.Find("Ss/NonColorMixAlpha")) { name = value.name } };
			SsPartRes[] res = value.PartList;
			_parts = new SsPart[res.Length];
			for (int i = 0; i < res.Length; i++)
			{
				_parts[i] = new SsPart(this, res[i]);
			}
		}
	}

	public float AnimFrame
	{
		get { return _frame; }
		set { _frame = _next = (int)value; }
	}

	public void Play()
	{
		if (_anim == null)
		{
			return;
		}
		if (_next > _anim.EndFrame)
		{
			_frame = _next = 0;
		}
		_loops = 0;
		_playing = true;
		Engine.Trace("anim play " + _anim.name + " on " + name);
	}

	public void ResetAnimationStatus()
	{
		_frame = _next = _loops = 0;
	}

	// Redraws now: the changed UVs are taken.
	public void UpdateAlways()
	{
		_uvChanged = false;
	}

	public SsPart GetPart(string partName)
	{
		if (_parts != null)
		{
			foreach (SsPart p in _parts)
			{
				if (p._res.Name == partName)
				{
					return p;
				}
			}
		}
		return null;
	}

	public SsPart GetPart(int index)
	{
		return _parts != null && index >= 0 && index < _parts.Length ? _parts[index] : null;
	}

	// One animation frame a game frame (both 30 fps): a loop of N frames lasts N updates.
	void Update()
	{
		SsAnimation anim = _anim;
		if (!_playing || anim == null)
		{
			return;
		}
		_uvChanged = false;
		if (_next > _frame)
		{
			_frame++;
		}
		if (_frame > anim.EndFrame)
		{
			_loops++;
			if (PlayCount > 0 && _loops >= PlayCount)
			{
				_frame = anim.EndFrame;
				_playing = false;
				// The callback may set a new animation; nothing of this one runs after it.
				if (AnimationFinished != null)
				{
					AnimationFinished(this);
				}
				return;
			}
			_frame = 0;
		}
		int from = _next > _frame ? 0 : _next;
		_next = _frame + 1;
		SsPart[] parts = _parts;
		foreach (SsPart p in parts)
		{
			foreach (SsUserDataKeyFrame key in p._res.UserValues)
			{
				if (key.Time >= from && key.Time <= _frame)
				{
					p.FireUserDataKey(key.Value);
					if (_anim != anim || _parts != parts)
					{
						return;
					}
				}
			}
		}
	}
}

public class SsPart
{
	public delegate void UserDataKeyCallback(SsPart part, SsAttrValueInterface value);

	public event UserDataKeyCallback OnUserDataKey;
	public SsSprite _mgr;
	public SsPartRes _res;
	// Offsets of the picture area in the image, in pixels.
	public int _imgOfsX;
	public int _imgOfsY;
	public int _imgOfsW;
	public int _imgOfsH;
	public int _imgOfsXOfs;
	public int _imgOfsYOfs;
	Material _material;
	Material _original;

	public SsPart(SsSprite mgr, SsPartRes res)
	{
		_mgr = mgr;
		_res = res;
		_material = _original = mgr._materials[0];
		// A part starts from its own picture area.
		res.CalcUVs(0, 0, 0, 0);
	}

	public Material GetMaterial()
	{
		return _material;
	}

	public void ChangeMaterial(Material mat)
	{
		_material = mat;
	}

	public void RevertChangedMaterial()
	{
		_material = _original;
	}

	internal void FireUserDataKey(SsUserDataKeyValue value)
	{
		if (OnUserDataKey != null)
		{
			OnUserDataKey(this, value);
		}
	}
}
