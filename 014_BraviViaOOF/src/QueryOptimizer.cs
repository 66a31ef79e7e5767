/*
 * Turns a query's expression into C# source for a class implementing IEvaluator and compiles it in
 * memory. An instance's Evaluate becomes the query's QueryEvaluateMethod. Any failure while
 * building code, compiling or creating the instance is swallowed, so the query keeps whatever
 * evaluate method it had and is otherwise interpreted.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.IO;
using System.Reflection;

namespace BraviVia.OOF
{
  public class QueryOptimizer
  {
    public void Optimize ( Query query )
    {
      try {
        String sourceCode = CreateCode ( query );

        if ( sourceCode != null ) {
          Assembly assembly = Compile ( sourceCode, query.QueryType );

          if ( assembly != null ) {
            // The type name must match the namespace and class written by CreateCode.
            Type type = assembly.GetType ( "BraviVia.OOF.OptimizedQuery.OptimizedQueryEvaluator" ); 
            if ( type != null ) {
              IEvaluator evaluator = Activator.CreateInstance ( type ) as IEvaluator;
              query.QueryEvaluateMethod = new QueryEvaluateMethod ( evaluator.Evaluate );
            }
          }
        }
      }
      catch {
      }
    }

    string CreateCode ( Query query )
    {
      StringWriter writer = new StringWriter ();
      writer.WriteLine ( "using System;" );
      writer.WriteLine ( "using BraviVia.QUASL;" );
      writer.WriteLine ( "using BraviVia.OOF;" );
      writer.WriteLine ();
      writer.WriteLine ( "namespace BraviVia.OOF.OptimizedQuery" );
      writer.WriteLine ( "{" );
      writer.WriteLine ( "  public class OptimizedQueryEvaluator : IEvaluator" );
      writer.WriteLine ( "  {" );
      writer.WriteLine ( "    public bool Evaluate(IPersistentObject pobj)" );
      writer.WriteLine ( "    {" );

      // An expression that does not expose ICompilableQueryExpression throws here, which Optimize
      // swallows.
      if ( query.Expression != null ) {

        ICompilableQueryExpression compilableExpr = query.Expression as ICompilableQueryExpression;
        if ( compilableExpr == null )
          throw new Exception ( "expression not compilable" );

        string queryBody = compilableExpr.SourceCode;

        if ( queryBody == "false" ) {
          writer.WriteLine ( "      return false;" );
        }
        else if ( queryBody == null || queryBody == "true" ) {
          writer.WriteLine ( "      return true;" );
        }
        else {
          // The generated method casts its argument to the query type into a local named obj
          // before evaluating the body.
          writer.WriteLine ( "      " + query.QueryType.FullName + " obj = pobj as " + query.QueryType.FullName + ";" );
          // These replacements only insert line breaks before each operator for readable generated
          // text; the logic is unchanged.
          queryBody = queryBody.Replace ( "&&", "\r\n              &&" );
          queryBody = queryBody.Replace ( "||", "\r\n              ||" );
          writer.WriteLine ( "      return (" + queryBody + ");" );
        }
      }
      else {
        writer.WriteLine ( "      return true;" );
      }

      writer.WriteLine ( "    }" );
      writer.WriteLine ( "  }" );
      writer.WriteLine ( "}" );

      // A copy of the generated source is written to a fixed debug file; failure to write it is
      // ignored and does not affect the returned source.
      StreamWriter debugFileWriter = null;
      try {
        debugFileWriter = new StreamWriter ( "D:\\temp\\CompilerQuery.cs",  false );
        if ( debugFileWriter != null ) {
          debugFileWriter.WriteLine ( writer.ToString () );
        }
      }
      catch {
      }
      finally {
        if ( debugFileWriter != null )
          debugFileWriter.Close ();
      }

      return writer.ToString ();
    }

    Assembly Compile ( string codebase, Type customObjectType ) 
    {
      ArrayList references = new ArrayList ();
      references.Add ( "System.dll" );
      references.Add ( "QUASL.dll" );
      references.Add ( "OOF.dll" );
      // The object type's own assembly is referenced so the generated cast to that type compiles.
      references.Add ( customObjectType.Assembly.Location );

      DynCompiler compiler = new DynCompiler ();
      return compiler.Compile ( null, codebase, (String[]) references.ToArray ( typeof(String) ) ); 
    }

    public class DynCompiler
    {
      private ICodeCompiler _compiler;

      public Assembly Compile ( string assemblyName, string source, string[] references )
      {
        CompilerParameters parameters = new CompilerParameters ( references, assemblyName, false );
        parameters.GenerateInMemory = true;

        CompilerResults classResults = Compiler.CompileAssemblyFromSource ( parameters, source );
        // CompilerResults.Errors also holds warnings, so any reported item, warning or error,
        // makes the result null.
        if ( classResults.Errors.Count > 0 )
          return null;

        return classResults.CompiledAssembly;
      }

      public ICodeCompiler Compiler
      {
        get {
          // The compiler is created on first use and reused for later compilations by this
          // instance.
          if ( _compiler == null ) 
            _compiler = new Microsoft.CSharp.CSharpCodeProvider ().CreateCompiler ();
          return _compiler;
        }
      }
    }
  }
}
