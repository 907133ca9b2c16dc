/*
 * Interfaces for attribute values that can be set, tested, keyed by index or cloned.
 */
using UnityEngine;

public interface SsAttrValue
{
	void SetValue(object v);
	bool HasValue { get; }
	int RefKeyIndex { get; set; }
}

public interface SsAttrValueInterface
{
	SsAttrValueInterface Clone();
}
