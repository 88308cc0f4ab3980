using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Common
{
    public class FormulaEvaluatorTests
    {
        [Fact]
        public void AFormulaIsCompiledAndEvaluatedForItsVariable()
        {
            var evaluator = new FormulaEvaluator();
            // The second argument names the variable that eval fills in: 4 * 2 + Math.Abs(-1) = 9.
            Assert.True(evaluator.init("speed * 2 + Math.Abs(-1)", "speed"));
            Assert.True(evaluator.isInitialized);
            Assert.Equal(9.0, evaluator.eval(4));
        }

        [Fact]
        public void AFormulaThatDoesNotCompileLeavesTheEvaluatorUninitialized()
        {
            var evaluator = new FormulaEvaluator();
            // A formula that fails to compile makes init return false rather than throw.
            Assert.False(evaluator.init("x +* )"));
            // Evaluating without a successful init throws ApplicationException instead of
            // returning a value.
            Assert.Throws<System.ApplicationException>(() => evaluator.eval(1));
        }

        [Fact]
        public void BracketCountReportsThePositionOfTheFirstMismatch()
        {
            // -1 means balanced. A stray ')' is reported at its own index (1), and an unclosed '('
            // is reported at the last index (5 in "(a+(b)").
            Assert.Equal(-1, FormulaEvaluator.checkBracketsCount("(a+(b))"));
            Assert.Equal(1, FormulaEvaluator.checkBracketsCount("a)+(b"));
            Assert.Equal(5, FormulaEvaluator.checkBracketsCount("(a+(b)"));
        }

        [Fact]
        public void DesignatorsAreReplacedAsWholeNamesAndDeviceNamesOnlyBetweenHashes()
        {
            // Only whole names are replaced, so rpm2 stays as it is. With isDeviceName only the
            // #DDU8# form changes and the bare DDU8 stays.
            Assert.Equal("rpm+rpm2*x", FormulaEvaluator.replaceDesignator("speed+rpm2*x", "speed", "rpm"));
            Assert.Equal("Speed+1", FormulaEvaluator.replaceDesignator("Speed+1", "speed", "rpm"));
            Assert.Equal("rpm+1", FormulaEvaluator.replaceDesignator("Speed+1", "speed", "rpm", caseSensitive: false));
            Assert.Equal("#DDU9#+DDU8", FormulaEvaluator.replaceDesignator("#DDU8#+DDU8", "DDU8", "DDU9", isDeviceName: true));
        }

        [Fact]
        public void SyntaxCheckNamesWrongParameterCountsAndCompilerErrors()
        {
            var functions = new FormulaEvaluator.DefinedFunctionDict { { "max", new FormulaEvaluator.DefinedFunction("Math.Max", 2) } };
            Assert.Null(FormulaEvaluator.checkFormulaSyntax("max(a, b) + 1", functions));
            Assert.Equal("wrong parameter count in max.", FormulaEvaluator.checkFormulaSyntax("max(a) + 1", functions));
            Assert.NotNull(FormulaEvaluator.checkFormulaSyntax("a ** b", functions));
            // maxspeed contains max but is not a call, so it gives no parameter-count error.
            Assert.Null(FormulaEvaluator.checkFormulaSyntax("max(a, maxspeed) + 1", functions));
            Assert.True(FormulaEvaluator.isReservedName("SIN"));
            Assert.False(FormulaEvaluator.isReservedName("speed"));
        }
    }
}
