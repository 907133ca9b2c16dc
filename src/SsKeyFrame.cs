/*
 * Declares one non-generic serializable subclass of SsKeyFrameBase for each keyed value type:
 * bool, int, float, point, palette, color blend, vertex, user data and sound.
 */
using UnityEngine;

// All variants of the keyframe structure
// This is needed because Unity won't serialize generic classes

[System.Serializable]
public class SsBoolKeyFrame : SsKeyFrameBase<bool> { }

/// <summary>
/// Each subclass adds no members, so all keyframe behavior comes from SsKeyFrameBase with its value
/// type fixed.
/// </summary>
[System.Serializable]
public class SsIntKeyFrame : SsKeyFrameBase<int> { }

[System.Serializable]
public class SsFloatKeyFrame : SsKeyFrameBase<float> { }

[System.Serializable]
public class SsPointKeyFrame : SsKeyFrameBase<SsPoint> { }

[System.Serializable]
public class SsPaletteKeyFrame : SsKeyFrameBase<SsPaletteKeyValue> { }

[System.Serializable]
public class SsColorBlendKeyFrame : SsKeyFrameBase<SsColorBlendKeyValue> { }

[System.Serializable]
public class SsVertexKeyFrame : SsKeyFrameBase<SsVertexKeyValue> { }

[System.Serializable]
public class SsUserDataKeyFrame : SsKeyFrameBase< SsUserDataKeyValue > { }

[System.Serializable]
public class SsSoundKeyFrame : SsKeyFrameBase< SsSoundKeyValue > { }
