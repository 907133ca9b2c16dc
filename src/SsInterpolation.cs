using UnityEngine;

/// <summary>
/// Keyframe間の補間計算を行う
/// </summary>
public class SsInterpolation
{

	///
	/// 線形補間計算を行う
	/// 
	/// @param	cur		[in]	時間
	/// @param	start	[in]	Keyの開始値
	/// @param	end		[in]	Keyの終端値
	/// @return	補間結果
	/// 
	public static float Linear(float cur, float start, float end)
	{
		// cur is not clamped, so values outside 0..1 extrapolate; start 10, end 20, cur 0.25 gives
		// 12.5.
		return start + (end - start) * cur;
	}

	///
	/// 線形補間計算を行う
	/// 
	/// @param	cur		[in]	時間
	/// @param	iStart	[in]	Keyの開始値
	/// @param	iEnd	[in]	Keyの終端値
	/// @return	補間結果
	/// 
	public static int Linear(float cur, int istart, int iend)
	{
		float start = (float)istart;
		float end = (float)iend;

		// The cast truncates toward zero, so 12.5 becomes 12.
		return (int)(start + (end - start) * cur);
	}

	///
	/// エルミート曲線補間計算を行う
	/// @param	fTime	[in]	時間
	/// @param	fStartV	[in]	Keyの開始値
	/// @param	fEndV	[in]	Keyの終端値
	/// @param	fSParamV	[in]	Keyの開始値(カーブパラメータ)
	/// @param	fEParamV	[in]	Keyの終端値(カーブパラメータ)
	/// @return	補間結果
	/// 
	public static float Hermite(float fTime, float fStartV, float fEndV, float fSParamV, float fEParamV)
	{
		float fElapsedTime = fTime;
		if (fElapsedTime > 1.0f) { fElapsedTime = 1.0f; }
		if (fElapsedTime < 0.0f) { fElapsedTime = 0.0f; }
		
		// Cubic Hermite basis; the tangents are given as offsets from the key values, and t 0 or 1
		// returns the start or end value exactly.
		float t1 = fTime;
		float t2 = t1*t1;
		float t3 = t2*t1;

		float ret;
		ret = (2.0f *t3 - 3.0f * t2 + 1.0f )* fStartV + ( -2.0f * t3 + 3.0f * t2) * fEndV + ( t3 - 2.0f * t2 + t1 )*(fSParamV - fStartV) + ( t3 - t2 )*( fEParamV - fEndV);

		return ret;
	}

	///
	/// エルミート曲線補間計算を行う
	/// 
	/// @param	fTime	[in]	時間
	/// @param	fStartV	[in]	Keyの開始値
	/// @param	fEndV	[in]	Keyの終端値
	/// @param	fSParamV	[in]	Keyの開始値(カーブパラメータ)
	/// @param	fEParamV	[in]	Keyの終端値(カーブパラメータ)
	/// @return	補間結果
	/// 
	public static int Hermite(float fTime, int fStartV, int fEndV, float fSParamV, float fEParamV )
	{
		return (int)Hermite( fTime, (float)fStartV, (float)fEndV, fSParamV, fEParamV );
	}

	/// <summary>
	/// ベジエ曲線補間計算を行う
	/// </summary>
	/// <param name="fTime">[in]	時間</param>
	/// <param name="fStartT">[in]	Keyの開始時間</param>
	/// <param name="fStartV">[in]	Keyの開始値</param>
	/// <param name="fEndT">[in]	Keyの終端時間</param>
	/// <param name="fEndV">[in]	Keyの終端値</param>
	/// <param name="fSParamT">Keyの開始時間(カーブパラメータ)</param>
	/// <param name="fSParamV">Keyの開始値(カーブパラメータ)</param>
	/// <param name="fEParamT">Keyの終端時間(カーブパラメータ)</param>
	/// <param name="fEParamV">Keyの終端値(カーブパラメータ)</param>
	/// <returns>補間結果</returns>
	public static float Bezier( float fTime, float fStartT, float fStartV, float fEndT, float fEndV, float fSParamT, float fSParamV, float fEParamT, float fEParamV )
	{
		float fElapsedTime = fTime;
		if( fElapsedTime > 1.0f ) { fElapsedTime = 1.0f; }
		if( fElapsedTime < 0.0f ) { fElapsedTime = 0.0f; }
		
		// Maps the 0..1 ratio into absolute key time.
		float currentTime = ( fEndT - fStartT ) * fTime + fStartT;
		float ret = fEndV;
		
		float t = 0.5f;
		float div = 0.5f;
		// Bisects the curve parameter over 8 steps, reaching about 1/512 resolution; control times
		// are offsets added to the key times.
		for( int i = 0; i < 8; ++i )
		{
			float ct = 1.0f - t;
			float t2 = ct * ct * t;
			float t3 = ct * t * t;
			
			float v = ct * ct * ct * fStartT + 3.0f * t2 * ( fSParamT + fStartT ) + 3.0f * t3 * ( fEParamT + fEndT ) + t * t * t * fEndT;
			div = div / 2.0f;
			if( v > currentTime )
			{
				t -= div;
			}
			else
			{
				t += div;
			}
		}
		
		
		float ct2 = 1.0f - t;
		float t22 = ct2 * ct2 * t;
		float t32 = ct2 * t * t;
		
		// Evaluates the value curve at the parameter found, with control values as offsets from
		// the key values.
		ret = ct2 * ct2 * ct2 * fStartV + 3.0f * t22 * ( fSParamV + fStartV ) + 3.0f * t32 * ( fEParamV + fEndV ) + t * t * t * fEndV;
		
		return ret;
	}

	///
	/// <Keyのカーブパラメータによって補間関数を呼び分ける
	/// 
	/// @param	curve		[in]	カーブパラメータ
	/// @param	time		[in]	時間
	/// @param	startValue	[in]	Keyの開始値
	/// @param	endValue	[in]	Keyの終端値
	/// @param	startTime	[in]	Keyの開始時間
	/// @param	endTime		[in]	Keyの終端時間
	/// @return	補間結果
	/// 
	public static float Interpolate<T>(
		SsCurveParams curve,
		float time,
		T startValue,
		T endValue,
		int startTime,
		int endTime)
	{
		switch (curve.Type)
		{
		case SsInterpolationType.Linear:
			return Linear(time,
				System.Convert.ToSingle(startValue),
				System.Convert.ToSingle(endValue));

		case SsInterpolationType.Hermite:
			return Hermite(time,
				System.Convert.ToSingle(startValue),
				System.Convert.ToSingle(endValue),
				curve.StartV, curve.EndV);
			
		case SsInterpolationType.Bezier:
			return Bezier(time, 
						startTime, System.Convert.ToSingle(startValue), endTime, System.Convert.ToSingle(endValue),
						curve.StartT, curve.StartV, curve.EndT, curve.EndV);
		}

		// Types not handled above also return the start value.
		return System.Convert.ToSingle( startValue );	//	Noneは常に開始キーの値になる
	}
	
	///
	/// <Keyのカーブパラメータによって補間関数を呼び分ける
	/// 
	/// @param	curve		[in]	カーブパラメータ
	/// @param	time		[in]	時間
	/// @param	startValue	[in]	Keyの開始値
	/// @param	endValue	[in]	Keyの終端値
	/// @param	startTime	[in]	Keyの開始時間
	/// @param	endTime		[in]	Keyの終端時間
	
	/// @return	補間結果
	/// 
	public static int Interpolate(SsCurveParams curve,
		float time,
		int startValue,
		int endValue,
		int startTime,
		int endTime)
	{
		// The float result is truncated toward zero.
		return (int) Interpolate<float>( curve, 
			time, 
			(float)startValue, (float)endValue, 
			startTime, endTime );
	}
	
	///
	/// Key間の値の補間を行い、指定フレームでのValueを取得する
	/// 
	/// @param	prevKey	[in]	一つ前のKey
	/// @param	nextKey	[in]	一つ後のKey
	/// @param	time	[in]	ブレンド時間
	///

	/// @return	補間結果
	public static object InterpolateKeyValue(SsKeyFrameInterface prevKey,
		SsKeyFrameInterface nextKey, int time)
	{
		//	Noneの場合はデータを補間しないのでそのままの値を返して終了する
		if ( prevKey.Curve.IsNone )
		{
			return prevKey.ObjectValue;
		}

		int	startTime	= prevKey.Time;
		int	endTime		= nextKey.Time;
		
		float fRatio = 0.0f;
		// Keys at the same or reversed times keep the ratio at 0, giving the start value; prev 10,
		// next 20, time 15 gives 0.5.
		if (startTime < endTime)
		{
			fRatio = (float) ((time - startTime)) / (float) (endTime - startTime);
		}

		// Values that do not implement SsInterpolatable go through Convert.ToSingle, so they must
		// be numeric.
		SsInterpolatable interpolatable = prevKey.ObjectValue as SsInterpolatable;
		if ( interpolatable == null )
		{
			return Interpolate<object>( prevKey.Curve, 
						fRatio,
						prevKey.ObjectValue, nextKey.ObjectValue,
						startTime, endTime );
		}

		return interpolatable.GetInterpolated( prevKey.Curve, 
						fRatio,
            (SsInterpolatable)prevKey.ObjectValue, (SsInterpolatable)nextKey.ObjectValue,
						startTime, endTime );
	}
}
