/*
 * Upgrades a model XML string by running it through a fixed chain of XSLT stylesheets, in file
 * order from version 2.0 to 2.8, read from a ModelTransforms folder beside the entry assembly. One
 * XslCompiledTransform is reloaded for each step. A single StringBuilder carries each step's
 * output into the next step as input. After the last step, everything up to and including the
 * first '>' is cut off before the string is returned.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

namespace RALVOTRO.Transform
{
    public class ModelVersionTransformer
    {
        /// <summary>
        /// Directory cache shared by all calls; filled on the first read of PathExecAssembly and
        /// reused after that.
        /// </summary>
        static string pathExecAssembly;

        static string PathExecAssembly
        {
            get { return pathExecAssembly ?? (pathExecAssembly = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)); }
        }

        public static string Transform(string xml)
        {
            var str = new StringBuilder();
            var transform = new XslCompiledTransform();

            // Stylesheet paths are resolved from the entry assembly's directory, not the current
            // directory. Only this first step reads the caller's string; later steps read the
            // builder.
            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.0.xslt"));
            using (var sr = new StringReader(xml))
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));

            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.1.xslt"));
            // The previous output is copied out with ToString before Clear. Clearing first would
            // feed an empty string to the next stylesheet.
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.2.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.3.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            // This file name differs in form from the others, and the loaded path must match it
            // exactly.
            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.4 TEMPORARY.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.5.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.6.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.7.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }


            transform.Load(Path.Combine(PathExecAssembly, "ModelTransforms", "Model Version 2.8.xslt"));
            using (var sr = new StringReader(str.ToString()))
            {
                str.Clear();
                transform.Transform(XmlReader.Create(sr), XmlWriter.Create(str));
            }

            // Remove the first tag, for some reason xml version is injected
            var result = str.ToString();
            // For "<?xml version=\"1.0\" encoding=\"utf-16\"?><Model/>" this yields "<Model/>". If
            // no '>' exists, IndexOf returns -1 and Substring(0) keeps the whole string.
            result = result.Substring(result.IndexOf('>') + 1);

            return result;
        }
    }
}
