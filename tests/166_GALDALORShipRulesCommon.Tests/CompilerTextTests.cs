/*
 * These tests check how the rule compiler's text helpers handle one comment style nested inside
 * the other.
 */
using GALDALOR.ShipRules.Common.Compiler;
using Xunit;

namespace GALDALOR.ShipRules.Common.Tests
{
    public class CompilerTextTests
    {
        [Fact]
        public void CodeAfterABlockCommentHoldingAUrlIsKept()
        {
            // The 18-character block comment becomes 18 spaces and the space after it stays, 19 in
            // all, so later column positions do not shift.
            Assert.Equal(new string(' ', 19) + "x = 1;", SyntaxHelper.StripComments("/* http://a.b/c */ x = 1;"));
            Assert.True(SyntaxHelper.IsVariableUsed("// see /* note\nlength = 2;", "length"));
        }
    }
}
