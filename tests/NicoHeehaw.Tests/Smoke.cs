using Xunit;
public class Smoke { [Fact] public void A() { Assert.Equal("x", NicoHeehaw.Framework.Extensions.Fmt("{0}", "x")); var e = System.Text.Encoding.GetEncoding("shift_jis"); } }
