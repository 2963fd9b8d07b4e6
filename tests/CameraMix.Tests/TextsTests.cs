using Ralralin;
using Ralralin.Measure;
using Xunit;

namespace CameraMix.Tests
{
    public class TextsTests
    {
        [Fact]
        public void TextCodesOfTheProgramHaveTheirTexts()
        {
            // a code written in the code, and an id of the obfuscated build standing for its code
            Assert.Equal("Marker colour...", Utilities.GetString(CategoryMess.Info, "CSC_13"));
            Assert.Equal("Error", Utilities.GetString(3128));
        }

        [Fact]
        public void MeasuresGridColumnsBindToStaticMeasureProperties()
        {
            // MeasuresWindow.InitializeColumns: column ids whose DataPropertyName is the decoded id
            foreach (int id in new[] { 25578, 35236, 35294, 4808, 25872, 35388, 35476 })
            {
                // Every column id must resolve to an existing StaticMeasure property, or its
                // column would bind to no property.
                string property = OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(id);
                Assert.NotNull(typeof(StaticMeasure).GetProperty(property));
            }
            // The last id is also checked by value, so a lookup that returned some other existing
            // property would still fail.
            Assert.Equal("Permanent", OLHYB9L5Yp8bb8e1uqr.ShCkPTLxto2KbuDO31l.MRfwC2f9ni(35476));
        }
    }
}
