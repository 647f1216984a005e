/*
 * Patches metadata tokens into a copy of an IL byte array through DynamicILInfo, for use by a
 * dynamic method. Four dictionaries map the byte offset of each 4-byte token operand to the field,
 * method, type or literal string it refers to. ResolveCodeTokens asks DynamicILInfo for a token
 * valid in the dynamic method's scope and writes it over the operand at that offset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace RenveVo.DynamicExpression
{
    public class IlTokenResolver
    {
        IDictionary<int, RuntimeFieldHandle> _fields;
        IDictionary<int, MethodBase> _methods;
        IDictionary<int, RuntimeTypeHandle> _types;
        IDictionary<int, string> _literalStrings;

        public IlTokenResolver(IDictionary<int, RuntimeFieldHandle> fields, IDictionary<int, MethodBase> methods, IDictionary<int, RuntimeTypeHandle> types, IDictionary<int, string> literalStrings)
        {
            _fields = fields;
            _methods = methods;
            _types = types;
            _literalStrings = literalStrings;
        }

        public byte[] ResolveCodeTokens(byte[] code, DynamicILInfo dynamicInfo)
        {
            // Works on a copy, so the caller's array is unchanged and the same input can be
            // resolved against another DynamicILInfo.
            byte[] resolvedCode = new byte[code.Length];
            Array.Copy(code, resolvedCode, code.Length);

            // Build field tokens
            foreach (int codeOffset in _fields.Keys)
            {
                int tokenValue = dynamicInfo.GetTokenFor(_fields[codeOffset]);
                OverwriteInt32(resolvedCode, codeOffset, tokenValue);
            }

            // Build method tokens
            foreach (int codeOffset in _methods.Keys)
            {
                int tokenValue;
                MethodBase method = _methods[codeOffset];
                // A method declared on a generic type is resolved with its declaring type handle,
                // so the token refers to the method on that specific constructed type.
                if (method.DeclaringType != null && method.DeclaringType.IsGenericType)
                {
                    tokenValue = dynamicInfo.GetTokenFor(method.MethodHandle, method.DeclaringType.TypeHandle);
                }
                else
                {
                    tokenValue = dynamicInfo.GetTokenFor(method.MethodHandle);
                }
                OverwriteInt32(resolvedCode, codeOffset, tokenValue);
            }

            // Build type tokens
            foreach (int codeOffset in _types.Keys)
            {
                int tokenValue = dynamicInfo.GetTokenFor(_types[codeOffset]);
                OverwriteInt32(resolvedCode, codeOffset, tokenValue);
            }

            // Build string tokens
            foreach (int codeOffset in _literalStrings.Keys)
            {
                int tokenValue = dynamicInfo.GetTokenFor(_literalStrings[codeOffset]);
                OverwriteInt32(resolvedCode, codeOffset, tokenValue);
            }
            return resolvedCode;
        }

        /// <summary>
        /// Writes the token in little-endian order; for example, 0x0A000012 at offset 5 puts the
        /// bytes 12 00 00 0A at positions 5 to 8. The offset plus 3 must lie inside the array.
        /// </summary>
        void OverwriteInt32(byte[] code, int offset, int tokenValue)
        {
            code[offset++] = (byte)tokenValue;
            code[offset++] = (byte)(tokenValue >> 8);
            code[offset++] = (byte)(tokenValue >> 16);
            code[offset] = (byte)(tokenValue >> 24);
        }
    }
}
