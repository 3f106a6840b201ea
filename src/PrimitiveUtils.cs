/*
 * Returns a ref variable's value and resets it to default.
 */
using System;

class PrimitiveUtils {
public static T GetAndReset<T>(ref T value) where T : IConvertible {
T origValue = value;
value = default(T);
return origValue;
}
}
