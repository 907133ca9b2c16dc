/*
 * Copies one object's public field values into another through reflection, recursing so that
 * nested objects and collections are rebuilt rather than shared. replicate pairs fields by name
 * and exact type. It copies values and strings directly, creates missing nested objects, and hands
 * matching generic types to replicateGeneric. replicateGeneric clears a List or Dictionary and
 * refills it, creating each class-typed element anew and replicating into it.
 */
using System;
using System.Collections.Generic;

namespace Weldaren.PfLib.Utility
{
    public static class Generator
    {

        /// <summary>
        /// Copies src into dst. The type arguments only require reference types, and all matching
        /// uses the runtime types of both objects.
        /// </summary>
        public static void replicate<T,U>(T dst, U src) where T : class where U : class
        {
            // Here dstType holds the type of src and srcType the type of dst.
            Type dstType = src.GetType();
            Type srcType = dst.GetType();

            // Only identical generic types take this path. A List<int> and a List<long> fall
            // through to the field loop, where List has no public fields, so nothing is copied.
            if (srcType.FullName == dstType.FullName && srcType.IsGenericType) {
                replicateGeneric(dst, src);
                return;
            }

            // Iterates the destination's public fields and looks each one up by name on the
            // source.
            System.Reflection.FieldInfo[] fields = srcType.GetFields();

            foreach (System.Reflection.FieldInfo f in fields)
            {
                if (dstType.GetField(f.Name) == null) {
                    continue;
                }
                // A field present on both sides with different types, such as int and long, is
                // left unchanged.
                if (f.FieldType != dstType.GetField(f.Name).FieldType) {
                    continue;
                }

                // Value types are boxed and unboxed here, so the destination gets its own copy.
                if (f.FieldType.IsValueType) {
                    srcType.GetField(f.Name).SetValue(dst, dstType.GetField(f.Name).GetValue(src));
                } else if (f.FieldType.IsClass) {
                    if (f.FieldType == typeof(string)) {
                        srcType.GetField(f.Name).SetValue(dst, dstType.GetField(f.Name).GetValue(src));
                    } else {
                        // A null source field makes the destination field null, even if it was
                        // allocated beforehand.
                        if (dstType.GetField(f.Name).GetValue(src) == null) {
                            srcType.GetField(f.Name).SetValue(dst, null);
                        } else {
                            // An existing destination object is reused and filled. Otherwise a new
                            // one is created, which requires a parameterless constructor.
                            if (srcType.GetField(f.Name).GetValue(dst) == null) {
                                object o = Activator.CreateInstance(f.FieldType);
                                srcType.GetField(f.Name).SetValue(dst, o);
                            }
                            replicate(srcType.GetField(f.Name).GetValue(dst), dstType.GetField(f.Name).GetValue(src));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles only List`1 and Dictionary`2. Any other generic type is left unchanged.
        /// </summary>
        private static void replicateGeneric(object dst, object src)
        {
            Type dstType = dst.GetType();

            if (dstType.Name == "List`1") {
                System.Collections.IList srcObj = (System.Collections.IList)src;
                System.Collections.IList dstObj = (System.Collections.IList)dst;
                // Clearing first makes the destination end up with exactly the source's elements,
                // in the same order.
                dstObj.Clear();
                foreach (object i in srcObj) {
                    if (i == null) {
                        dstObj.Add(null);
                    } else if (dstType.GetGenericArguments()[0].IsValueType) {
                        dstObj.Add(i);
                    } else if (dstType.GetGenericArguments()[0].IsClass) {
                        if (dstType.GetGenericArguments()[0] == typeof(string)) {
                            dstObj.Add(i);
                        } else {
                            object o = Activator.CreateInstance(dstType.GetGenericArguments()[0]);
                            replicate(o, i);
                            dstObj.Add(o);
                        }
                    }
                }
            }

            if (dstType.Name == "Dictionary`2") {
                System.Collections.IDictionary srcObj = (System.Collections.IDictionary)src;
                System.Collections.IDictionary dstObj = (System.Collections.IDictionary)dst;
                // Keys are added as they are, and only values are recreated. A duplicate key
                // cannot arise because the source is itself a dictionary.
                dstObj.Clear();

                foreach (System.Collections.DictionaryEntry kvp in srcObj) {
                    if (kvp.Value == null) {
                        dstObj.Add(kvp.Key, null);
                    } else if (dstType.GetGenericArguments()[1].IsValueType) {
                        dstObj.Add(kvp.Key, kvp.Value);
                    } else if (dstType.GetGenericArguments()[1].IsClass) {
                        if (dstType.GetGenericArguments()[1] == typeof(string)) {
                            dstObj.Add(kvp.Key, kvp.Value);
                        } else {
                            // The new value has the declared value type, so a source entry of a
                            // derived type loses the fields that only the derived type declares.
                            object o = Activator.CreateInstance(dstType.GetGenericArguments()[1]);
                            replicate(o, kvp.Value);
                            dstObj.Add(kvp.Key, o);
                        }
                    }
                }

            }

        }

    }
}
