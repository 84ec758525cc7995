/*
 * Runs ModelVersionTransformer over a model string, which applies the XSLT steps copied into the
 * ModelTransforms folder beside the entry assembly. The tests cover three cases: the full chain on
 * a small model, empty input, and a step file that is missing.
 */
using System;
using System.IO;
using System.Xml;
using RALVOTRO.Transform;
using Xunit;

namespace SPO.Tests
{
    public class ModelVersionTransformerTests
    {
        readonly string TransformsDir = EntryAssemblyFiles.Ensure("ModelTransforms");

        [Fact]
        public void TransformRunsAllStepsAndDropsDeclaration()
        {
            var result = ModelVersionTransformer.Transform("<Model G=\"x\"><V N=\"1\" I=\"0\" B=\"0\" R=\"6\"/></Model>");
            // The output differs from the input only by the space written before "/>", and no XML
            // declaration is written.
            Assert.Equal("<Model G=\"x\"><V N=\"1\" I=\"0\" B=\"0\" R=\"6\" /></Model>", result);
        }

        [Fact]
        public void EmptyInputFails()
        {
            Assert.Throws<XmlException>(() => ModelVersionTransformer.Transform(""));
        }

        [Fact]
        public void MissingStylesheetFails()
        {
            var file = Path.Combine(TransformsDir, "Model Version 2.5.xslt");
            // Moving one step's stylesheet aside makes Transform fail with an IOException, and
            // finally moves it back for later tests.
            File.Move(file, file + ".off");
            try
            {
                Assert.ThrowsAny<IOException>(() => ModelVersionTransformer.Transform("<Model/>"));
            }
            finally { File.Move(file + ".off", file); }
        }
    }
}
