using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.CSharp;

namespace RenveVo.DynamicExpression
{
    /// <summary>
    /// Compiles an expression, a method body as DBProcessor takes it (e.g. "return value * 2"),
    /// with CodeDom into a static method and binds it to the delegate type T, which Eval holds.
    /// </summary>
    public class DynamicExpression<T>
    {
        public T Eval { get; private set; }

        /// <summary>
        /// paramList is the method's parameter list ("System.Double value"), usingStatements the
        /// namespaces separated by semicolons; a compile error throws with the compiler's messages.
        /// </summary>
        public DynamicExpression(string expression, string namespaceName, Type returnType, string paramList, string usingStatements, List<string> references)
        {
            StringBuilder cs = new StringBuilder("using System;");
            foreach (string ns in usingStatements.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                cs.Append("using " + ns.Trim() + ";");
            }
            cs.Append("namespace " + namespaceName + " { public static class Expression { public static " +
                returnType.FullName + " Evaluate(" + paramList + ") {" + expression + ";} } }");

            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.AddRange(references.ToArray());

            CompilerResults res = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, cs.ToString());
            if (res.Errors.HasErrors)
            {
                throw new Exception("Expression compile errors: " +
                    string.Join("; ", res.Errors.Cast<CompilerError>().Select(e => e.ErrorText)));
            }

            var method = res.CompiledAssembly.GetType(namespaceName + ".Expression").GetMethod("Evaluate");
            Eval = (T)(object)Delegate.CreateDelegate(typeof(T), method);
        }
    }
}
