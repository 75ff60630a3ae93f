/*
 * Formats text in the C printf style by generating a small method at run time that makes a vararg
 * call to the static non-public _snwprintf method, which reflection finds on this type. Each call
 * to Format emits IL that loads the StringBuilder, its capacity, the format string and then each
 * argument as a constant, followed by a vararg call whose signature lists the type of each loaded
 * value. The output is written into the StringBuilder, so MaxFormatLength caps the result length,
 * and s_emitOpCodeMap decides how each value is loaded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using Printfer.Properties;

namespace Printfer {
    public partial class CLanguagePrintfFormatter : IFormatter {
        public Guid Guid {
            get {
                return new Guid("46E988DE-C9C7-4fcc-98F8-0884CCC3BFC5");
            }
        }

        public string DisplayName {
            get {
                return Resources.DisplayNameCLanguagePrintfFormatter;
            }
        }

        public int MaxFormatLength {
            get;
            set;
        }

        /// <summary>
        /// Maps the run-time type of an argument to the IL opcode that loads it as a constant; any
        /// type not listed is loaded as an int with Ldc_I4.
        /// </summary>
        private static readonly Dictionary<Type, OpCode> s_emitOpCodeMap;

        static CLanguagePrintfFormatter() {
            s_emitOpCodeMap = new Dictionary<Type, OpCode> {
                [typeof(long)] = OpCodes.Ldc_I8,
                [typeof(ulong)] = OpCodes.Ldc_I8,
                [typeof(float)] = OpCodes.Ldc_R4,
                [typeof(double)] = OpCodes.Ldc_R8,
                [typeof(string)] = OpCodes.Ldstr
            };
        }

        public CLanguagePrintfFormatter() {
            // Default buffer size, in characters, for each Format call.
            this.MaxFormatLength = 4096;
        }

        public string Format(string format, params object[] args) {
            var sb = new StringBuilder();
            // The capacity is also passed as the count argument, so it is the limit the output
            // must fit in.
            sb.Capacity = this.MaxFormatLength;

            // The single parameter is the StringBuilder; owning the method by this type lets it
            // call the non-public _snwprintf.
            var dynamicMethod = new DynamicMethod("_snwprintf_invoker", typeof(int), new Type[]
                    {sb.GetType()}, this.GetType());
            var _snwprintfMethod = GetType().GetMethod("_snwprintf", BindingFlags.NonPublic | BindingFlags.Static);
            var ilGenerator = dynamicMethod.GetILGenerator();

            // Stack order is buffer, count, format, then one slot per vararg.
            ilGenerator.Emit(OpCodes.Ldarg_0);
            ilGenerator.Emit(OpCodes.Ldc_I4, sb.Capacity);
            ilGenerator.Emit(OpCodes.Ldstr, format);

            var varargTypes = new List<Type>();
            foreach (var arg in args) {
                Type argType;
                OpCode opCode;
                // C varargs read a float as a double. ILGenerator has no Emit overload for ulong, so
                // a ulong is loaded as the long of the same bits.
                var value = arg is float f ? (double) f : arg is ulong u ? unchecked((long) u) : arg;

                // A long, double or string is loaded as it is, while other types are narrowed to
                // int: a short 5 becomes 5, a bool true becomes 1, and a uint 4294967295 becomes
                // -1 through the unchecked cast; a value Convert.ToInt64 cannot convert, such as a
                // DateTime, throws.
                if (s_emitOpCodeMap.ContainsKey(value.GetType())) {
                    argType = value.GetType();
                    opCode = s_emitOpCodeMap[argType];
                }
                else {
                    argType = typeof(int);
                    opCode = OpCodes.Ldc_I4;
                    value = unchecked((int) Convert.ToInt64(value));
                }

                // The Emit overload is chosen by reflection because the operand type is only known
                // at run time; if no Emit(OpCode, type) overload exists, ArgumentException is
                // thrown.
                var methodInfo = typeof(ILGenerator).GetMethod("Emit", new Type[]
                        {typeof(OpCode), argType});
                if (methodInfo is null) {
                    throw new ArgumentException();
                }
                _ = methodInfo.Invoke(ilGenerator, new object[]
                        {opCode, value});
                // The vararg call signature takes the type of the value as loaded.
                varargTypes.Add(value.GetType());
            }

            // Passing the optional parameter types makes this a vararg call site.
            ilGenerator.EmitCall(OpCodes.Call, _snwprintfMethod, varargTypes.ToArray());
            ilGenerator.Emit(OpCodes.Ret);

            // Running the method fills sb; the int result of the call is discarded.
            _ = dynamicMethod.Invoke(null, new object[]
                        {sb});

            return sb.ToString();
        }
    }
}
