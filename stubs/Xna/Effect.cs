// A stand-in for the XNA Framework: effects read from their source, compiling no HLSL.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum CompilerOptions
    {
        None
    }

    public enum TargetPlatform
    {
        Windows
    }

    public struct CompilerMacro
    {
    }

    public abstract class CompilerIncludeHandler
    {
    }

    public class EffectPool
    {
    }

    public class CompiledEffect
    {
        private byte[] code;

        internal CompiledEffect(byte[] code)
        {
            this.code = code;
        }

        public byte[] GetEffectCode()
        {
            return code;
        }
    }

    /// <summary>
    /// Takes the values that the game sets; with no HLSL run, nothing reads them.
    /// </summary>
    public class EffectParameter
    {
        public void SetValue(Matrix value)
        {
        }

        public void SetValue(Texture value)
        {
        }
    }

    public class EffectParameterCollection
    {
        private Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        /// <summary>
        /// The parameter of that name, or null when the effect declares none.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                parameters.TryGetValue(name, out parameter);
                return parameter;
            }
        }

        internal void Add(string name)
        {
            parameters[name] = new EffectParameter();
        }
    }

    public class EffectPass
    {
        /// <summary>
        /// An empty body in this stub, whereas XNA's EffectPass.Begin applies the pass's shaders
        /// and render states to the device.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectTechnique
    {
        private List<EffectPass> passes = new List<EffectPass>();

        public List<EffectPass> Passes { get { return passes; } }
    }

    public class Effect
    {
        private EffectParameterCollection parameters = new EffectParameterCollection();
        private List<EffectTechnique> techniques = new List<EffectTechnique>();

        /// <summary>
        /// Takes the parameters, techniques and passes that the effect's source declares.
        /// </summary>
        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode, CompilerOptions options, EffectPool pool)
        {
            // Unlike XNA, whose Effect takes compiled effect bytecode, this stub reads effectCode
            // as UTF-8 effect source and scans it for declarations.
            string source = Regex.Replace(Encoding.UTF8.GetString(effectCode), @"//[^\n]*|/\*.*?\*/", "", RegexOptions.Singleline);
            EffectTechnique technique = null;
            int depth = 0;
            int start = 0;
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                if (c != ';' && c != '{' && c != '}')
                    continue;
                string statement = source.Substring(start, i - start).Trim();
                start = i + 1;
                if (c == '}')
                {
                    depth--;
                    continue;
                }
                Match m = Regex.Match(statement, @"^(\w+)\s+(\w+)\s*($|[:=<])");
                if (c == '{')
                    depth++;
                if (!m.Success)
                    continue;
                string kind = m.Groups[1].Value;
                if (depth == 1 && c == '{' && kind == "technique")
                    techniques.Add(technique = new EffectTechnique());
                else if (depth == 2 && c == '{' && kind == "pass" && technique != null)
                    technique.Passes.Add(new EffectPass());
                else if (depth == 0 || (depth == 1 && c == '{' && kind != "struct" && kind != "technique"))
                    parameters.Add(m.Groups[2].Value);
            }
        }

        public EffectParameterCollection Parameters { get { return parameters; } }
        public List<EffectTechnique> Techniques { get { return techniques; } }

        public static CompiledEffect CompileEffectFromFile(string effectFile, CompilerMacro[] preprocessorDefines, CompilerIncludeHandler includeHandler, CompilerOptions options, TargetPlatform platform)
        {
            // This stub returns the file's bytes as they are and compiles nothing, unlike XNA,
            // which compiles the effect source into bytecode.
            return new CompiledEffect(File.ReadAllBytes(effectFile));
        }

        public void Begin()
        {
        }

        public void End()
        {
        }

        public void CommitChanges()
        {
        }
    }
}
