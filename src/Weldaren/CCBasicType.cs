/*
 * Plain data holders whose public fields are copied between instances by reflection.
 * CCCryptCommonKey and CCAuthInfo derive from it and declare only string fields. CCAuthInfo
 * overrides Clone so the copy is created as its own type before being filled.
 */
using System;

using VelbeTix;
using System.Reflection;

using Weldaren;
using Weldaren.PfLib.Utility;

namespace Weldaren
{
	/// <summary>
	/// 基本の型
	/// </summary>
	public class CCBasicType
	{
		public const long MAX_COUNT = WeldarenCommon.MAX_COUNT;

		public CCBasicType()
		{
		}
		
		/// <summary>
		/// Sets each public field of this object's runtime type from the field of the same name on
		/// src. src must declare every such field, or GetField returns null and the GetValue call
		/// throws.
		/// </summary>
		public void transport(Object src)
		{
			Type src_type = src.GetType();
			Type this_type = this.GetType();

			FieldInfo[] fieldInfos = this_type.GetFields();
			
			foreach (  FieldInfo fieldInfo in fieldInfos){
				this_type.GetField(fieldInfo.Name).SetValue(this, src_type.GetField(fieldInfo.Name).GetValue(src));
			}
		}

		public virtual Object Clone()
		{
			Object dst = new CCBasicType();
			Generator.replicate<System.Object, CCBasicType>(dst, this);
			return dst;
		}
	}

	public class CCCryptCommonKey : CCBasicType
	{
		public string temp_key;

		public string encrypt_key;

		public string common_key;

		public CCCryptCommonKey()
		{
		}
	}

	public class CCAuthInfo : CCBasicType
	{
		public string unique_id;

		public string nickname;

		public string ca_key;

		public string cog_key;

		public string message;

		public CCAuthInfo()
		{
		}

		public CCAuthInfo(CCAuthInfo info)
		{
			Generator.replicate(this, info);
		}

		public override Object Clone()
		{
			Object dst = new CCAuthInfo();
			Generator.replicate<System.Object, CCAuthInfo>(dst, this);
			return dst;
		}
	}
}
