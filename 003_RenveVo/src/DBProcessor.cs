/*
 * Reads every data item descriptor and every scale and unit conversion row from the database,
 * writes them into a single C# source string and compiles it to a library named DDI.dll. Each data
 * item becomes a class whose Convert, Parse and Tag come from its stored expressions. Each
 * conversion row becomes a class whose ConvertData body is column 4 of the row. Compile errors are
 * printed to the console and then raised as an exception. The data connection is closed in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.CodeDom.Compiler;
using System.Reflection;
using System.IO;
using GarriTec.Data.DataEngine;
using GarriTec.Data;
using PRIVIVAN.DNL2.Core.Data;
using System.Security;

namespace RenveVo
{
    public static class DBProcessor
    {
        public static void Process(SecureString connectionString)
        {
            IECUData dbData = new ECUData<MDBDataStore>(connectionString);
            try
            {
                List<GarriTec.Data.DataEngine.DataItemDescriptor> allItems = dbData.GetAllDataItems();
                List<object[]> scaleConversions = dbData.GetAllScaleConversions();
                List<object[]> unitConversions = dbData.GetAllUnitConversions();

                StringBuilder cs = new StringBuilder();
                // All generated classes share one namespace. Only System and
                // GarriTec.Data.DataEngine are imported, so stored expressions can use other types
                // only by their full names.
                cs.Append("using System; using GarriTec.Data.DataEngine; namespace RenveVo.DataEngine {");
                foreach (var item in allItems)
                {
                    // Each expression is pasted in verbatim and followed by ";", so the stored
                    // text must be a complete statement. For example, Id 12 with "return data *
                    // 0.5" yields DataItemExpression_12, whose Convert returns data * 0.5. Two
                    // items with the same Id produce duplicate class names and the compile fails.
                    cs.Append("public class DataItemExpression_" + item.Id + 
                        ":IDataItemExpression {" +
                        "public double Convert(int data) {" + item.ConversionExpression + ";}" +
                        "public int Parse(byte[] data){ " + item.ParseExpression + ";}" +
                        "public string Tag{get{return \"" + item.Tag + "\";}}" +
                        "}"); 
                }
                // item[0] supplies the class name suffix and item[4] the method body.
                foreach (var item in scaleConversions)
                {
                    cs.Append("public class UnitScaleConversion_" + item[0] +
                        ":IUnitConversionExpression {" +
                        "public double ConvertData(double value) {" + item[4] + ";}" +
                        "}"); 
                }
                // A different class-name prefix lets scale and unit conversion ids overlap without
                // clashing.
                foreach (var item in unitConversions)
                {
                    cs.Append("public class UnitConversion_" + item[0] +
                        ":IUnitConversionExpression {" +
                        "public double ConvertData(double value) {" + item[4] + ";}" +
                        "}"); 
                }
                cs.Append("}");

                List<string> additionalRefs = new List<string>();

                CodeDomProvider compiler = CodeDomProvider.CreateProvider("CSharp");
                CompilerParameters compilerParameters = new CompilerParameters();
                // ToolLib.dll is looked up in the same directory as the running assembly.
                string assemblyLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "ToolLib.dll");
                compilerParameters.ReferencedAssemblies.Add("System.dll");
                compilerParameters.ReferencedAssemblies.Add(assemblyLocation);

                foreach (string addRef in additionalRefs)
                {
                    compilerParameters.ReferencedAssemblies.Add(addRef);
                }

                compilerParameters.GenerateInMemory = false;
                // Warnings in the generated code also fail the build.
                compilerParameters.TreatWarningsAsErrors = true;

                // A relative output path, so DDI.dll is written to the current working directory.
                compilerParameters.OutputAssembly = "DDI.dll";
                compilerParameters.CompilerOptions = "/target:library";
                compilerParameters.GenerateExecutable = false;
                CompilerResults res = compiler.CompileAssemblyFromSource(compilerParameters, cs.ToString());

                if (res.Errors.HasErrors)
                {
                    foreach (CompilerError error in res.Errors)
                    {
                        Console.WriteLine(error.ToString());
                    }
                    throw new Exception("DDI Compile errors.");
                }
            }
            finally
            {
                // This runs on both success and failure, including when compilation throws.
                dbData.CloseDataConnection();
            }
     }
    }
}
