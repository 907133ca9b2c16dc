// Stand-in for SpriteStudio's player for Unity: key frames, curve parameters and key values that src/Ss*.cs use.
using UnityEngine;

public interface SsKeyFrameInterface
{
	int Time { get; }
	SsCurveParams Curve { get; }
	object ObjectValue { get; }
}

public interface SsInterpolatable
{
	SsInterpolatable GetInterpolated(SsCurveParams curve, float time, SsInterpolatable start, SsInterpolatable end, int startTime, int endTime);
}

[System.Serializable]
public class SsKeyFrameBase<T> : SsKeyFrameInterface
{
	public int Time { get; set; }
	public T Value;
	public SsCurveParams Curve { get; set; }

	public object ObjectValue
	{
		get { return Value; }
	}
}

[System.Serializable]
public class SsCurveParams
{
	public SsInterpolationType Type;
	public float StartT;
	public float StartV;
	public float EndT;
	public float EndV;

	public bool IsNone
	{
		get { return Type == SsInterpolationType.None; }
	}
}

public class SsUserDataKeyValue : SsAttrValueInterface
{
	public string String;

	public bool IsString
	{
		get { return String != null; }
	}

	public SsAttrValueInterface Clone()
	{
		return new SsUserDataKeyValue { String = String };
	}
}

// Values of key kinds that no animation here carries.
public class SsPoint
{
}

public class SsPaletteKeyValue
{
}

public class SsColorBlendKeyValue
{
}

public class SsVertexKeyValue
{
}

public class SsSoundKeyValue
{
}
