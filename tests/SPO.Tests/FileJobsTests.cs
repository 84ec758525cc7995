extern alias app;

using System;
using System.IO;
using SPO.DataClass;
using app::SPO;
using app::SPO.Main;
using Xunit;

namespace SPO.Tests
{
    /// <summary>
    /// The open path of the program: a file read by PersonSelectData.LoadModel, as ListFile and
    /// the form pages read it.
    /// </summary>
    public class FileJobsTests
    {
        static string Write(Model m)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, m.Save());
            return file;
        }

        /// <summary>
        /// Each form page saves under its own name of the code; ListFile opens and filters by the
        /// other name, reading the code back from the file.
        /// </summary>
        [Theory]
        [InlineData(FormCode.fReferOnFL, FormCode.FormCodeOnSelf)]
        [InlineData(FormCode.onFamilyMember, FormCode.FormCodeFamilyMember)]
        [InlineData(FormCode.OnChild, FormCode.FormCodeOnImperfectChild)]
        [InlineData(FormCode.failform, FormCode.FormCodeFail)]
        public void FormCodeSavedIsTheOneOpenReads(FormCode saved, FormCode opened)
        {
            var file = Write(new Model { Form = saved, Version = Const.VersionMain });
            try { Assert.Equal(opened, PersonSelectData.LoadModel(file).Form); }
            finally { File.Delete(file); }
        }

        [Fact]
        public void OnlyAnOlderFileGoesThroughTheUpgradeAndGivesTheModelBack()
        {
            var step = Path.Combine(EntryAssemblyFiles.Ensure("ModelTransforms"), "Model Version 2.0.xslt");
            var m = new Model { Guid = Guid.NewGuid(), Form = FormCode.onFamilyMember, Version = new VersionNumber(0, 9, 0, 0) };
            m.SelfTitleData.PersonalInfo.Sex = Sex.Female;
            var file = Write(m);
            try
            {
                Assert.Equal(m.Save(), PersonSelectData.LoadModel(file).Save());
                File.Move(step, step + ".off");
                try
                {
                    Assert.ThrowsAny<IOException>(() => PersonSelectData.LoadModel(file));
                    m.Version = Const.VersionMain;
                    File.WriteAllText(file, m.Save());
                    Assert.Equal(m.Save(), PersonSelectData.LoadModel(file).Save());
                }
                finally { File.Move(step + ".off", step); }
            }
            finally { File.Delete(file); }
        }
    }
}
