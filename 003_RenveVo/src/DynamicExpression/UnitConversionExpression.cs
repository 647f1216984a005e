/*
 * Turns an expression string into a DynamicExpression typed by the ExecuteConversionExpression
 * delegate, with a fixed namespace, the System.Windows.Forms and System.Text namespaces and a
 * System.Windows.Forms reference. ConvertData then evaluates that expression for each input value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;

namespace RenveVo.DynamicExpression
{
    public class UnitConversionExpression
    {
        public delegate double ExecuteConversionExpression(double value);

        const string _namespace = "ExpressionEval.Functions.Dynamic";
        DynamicExpression<ExecuteConversionExpression> _conversionExpression;

        public UnitConversionExpression(string conversionExpression)
        {
            List<string> references = new List<string>();
            references.Add("System.Windows.Forms.dll");
            // The namespaces are passed as one string separated by semicolons.
            string usingStatements = "System.Windows.Forms;System.Text";
            _conversionExpression = MakeExpression<ExecuteConversionExpression>(conversionExpression, _namespace, usingStatements, references);
        }

        public double ConvertData(double data)
        {
            return _conversionExpression.Eval(data);
        }

        DynamicExpression<DelegateType> MakeExpression<DelegateType>(
            string expression,
            string namespaceName,
            string usingStatements,
            List<string> references)
        {
            // Derives the return type and the parameter list from the delegate's Invoke signature;
            // for ExecuteConversionExpression this gives double and the text "System.Double
            // value".
            MethodInfo delMethodInfo = typeof(DelegateType).GetMethod("Invoke");
            Type returnType = delMethodInfo.ReturnType;

            StringBuilder paramList = new StringBuilder();
            foreach (ParameterInfo info in delMethodInfo.GetParameters())
            {
                paramList.Append(info.ParameterType.FullName + " " + info.Name + ",");
            }

            // This index needs at least one delegate parameter, because a parameterless delegate
            // leaves the builder empty.
            if (paramList[paramList.Length - 1] == ',')
            {
                paramList.Remove(paramList.Length - 1, 1);
            }

            return new DynamicExpression<DelegateType>(
                        expression,
                        namespaceName,
                        returnType,
                        paramList.ToString(),
                        usingStatements,
                        references);
        }
    }
}
