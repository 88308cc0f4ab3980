using System;
using System.Collections.Generic;
using TermParserBridge;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class TermParserTests
    {
        /// <summary>Runs a UPN program as the logger does: inputs[slot - 1] feeds PushVar.</summary>
        private static double Run(byte[] upn, params double[] inputs)
        {
            var stack = new Stack<double>();
            // A zero opcode ends the program, so the buffer must hold one after the last
            // instruction.
            for (int i = 0; upn[i] != 0; i++)
            {
                double b, a;
                switch (upn[i])
                {
                    // Opcode 1 takes the next byte as a 1-based input slot, the slot given to
                    // SetVar.
                    case 1: stack.Push(inputs[upn[++i] - 1]); break;
                    // Opcode 2 carries an 8-byte double in machine byte order, nine bytes in all.
                    case 2: stack.Push(BitConverter.ToDouble(upn, i + 1)); i += 8; break;
                    case 3:
                        // Opcode 3 is followed by a function number byte.
                        switch (upn[++i])
                        {
                            case 9: b = stack.Pop(); stack.Push(Math.Max(stack.Pop(), b)); break;
                            case 13: stack.Push(Math.Sqrt(stack.Pop())); break;
                            default: throw new NotSupportedException();
                        }
                        break;
                    case 0x15: stack.Push(-stack.Pop()); break;
                    case 0x33: stack.Push(stack.Pop() != 0 ? 0 : 1); break;
                    default:
                        // The right operand is on top, so it is popped first and a - b, a / b and
                        // a > b keep the written order.
                        b = stack.Pop(); a = stack.Pop();
                        switch (upn[i])
                        {
                            case 0x10: stack.Push(a + b); break;
                            case 0x11: stack.Push(a - b); break;
                            case 0x12: stack.Push(a * b); break;
                            case 0x13: stack.Push(a / b); break;
                            case 0x20: stack.Push(a == b ? 1 : 0); break;
                            case 0x24: stack.Push(a > b ? 1 : 0); break;
                            case 0x30: stack.Push(a != 0 && b != 0 ? 1 : 0); break;
                            case 0x31: stack.Push(a != 0 || b != 0 ? 1 : 0); break;
                            default: throw new NotSupportedException(upn[i].ToString());
                        }
                        break;
                }
            }
            // A well-formed program leaves exactly one value.
            Assert.Single(stack);
            return stack.Pop();
        }

        private static byte[] Compile(string formula, Action<TermParser> bind, bool allowEnh = false)
        {
            using (var parser = new TermParser(formula, allowEnh, "owner"))
            {
                bind(parser);
                // 100 bytes fit every formula in these tests.
                var upn = new byte[100];
                parser.output(upn);
                return upn;
            }
        }

        [Fact]
        public void FormulaWithVariablesAndConstantsEvaluates()
        {
            using (var parser = new TermParser("_dev_speed * 2 + max(_dev_rpm, 3) - K1 / sqrt(4)", false, "math"))
            {
                Assert.Equal(3, parser.Vars());
                // GetVar returns one name per call, in order of first appearance; K1 counts as a
                // variable until SetConst binds it.
                Assert.Equal(new[] { "_dev_speed", "_dev_rpm", "K1" }, new[] { parser.GetVar(), parser.GetVar(), parser.GetVar() });
                parser.SetVar("_dev_speed", 1, ExprType.MathOrTextConversion);
                parser.SetVar("_dev_rpm", 2, ExprType.MathOrTextConversion);
                parser.SetConst("K1", 3.0);
                var upn = new byte[100];
                parser.output(upn);
                // 10 * 2 + max(7, 3) - 3 / sqrt(4) = 20 + 7 - 1.5 = 25.5; with rpm 1 the max is 3,
                // giving 21.5.
                Assert.Equal(10 * 2 + 7 - 1.5, Run(upn, 10, 7));
                Assert.Equal(10 * 2 + 3 - 1.5, Run(upn, 10, 1));
            }
        }

        [Fact]
        public void OperatorsBindByPrecedence()
        {
            // 1 + 2 * 3 = 7 is true and "not false" is true, so arithmetic binds before "=", which
            // binds before "and".
            Assert.Equal(1, Run(Compile("1 + 2 * 3 = 7 and not false", p => { })));
            Assert.Equal(-5, Run(Compile("-(2 + 3)", p => { })));
            // OR and ||, = and == are accepted alike; a = 0 gives 1, a = 1 gives 0.
            Assert.Equal(1, Run(Compile("a > 2 OR a = 0", p => p.SetVar("a", 1, ExprType.MathOrTextConversion)), 0));
            Assert.Equal(0, Run(Compile("a > 2 || a == 0", p => p.SetVar("a", 1, ExprType.MathOrTextConversion)), 1));
        }

        /// <summary>
        /// Rows and columns count from 1 and point at the offending token; for a missing bracket or
        /// an empty formula they point one past the last character.
        /// </summary>
        [Theory]
        [InlineData("a + * b", ParserError.UnexpectedCharacter, 1, 5)]
        [InlineData("a +\n  (b", ParserError.MissingBracket, 2, 5)]
        [InlineData("max(a)", ParserError.WrongArgumentCount, 1, 1)]
        [InlineData("2 + foo(a)", ParserError.UnknownFunction, 1, 5)]
        [InlineData("a + b)", ParserError.SyntaxError, 1, 6)]
        [InlineData("   ", ParserError.EmptyFormula, 1, 4)]
        [InlineData("1 + intg(a, 2)", ParserError.EnhancedFunctionNotAllowed, 1, 5)]
        public void SyntaxErrorReportsItsPosition(string formula, ParserError error, int row, int column)
        {
            // Syntax errors are thrown by the constructor, before any variable is bound.
            var ex = Assert.Throws<ParserException>(() => new TermParser(formula, false, "math"));
            Assert.Equal(error, ex.Error);
            Assert.Equal(row, ex.Row);
            Assert.Equal(column, ex.Column);
            Assert.False(string.IsNullOrEmpty(ex.Error.GetDescription()));
        }

        [Fact]
        public void EnhancedFunctionsAreFlaggedWhenAllowed()
        {
            using (var parser = new TermParser("intg(a, 2) + old()", true, "math"))
                Assert.True(parser.containsEnh());
            using (var parser = new TermParser("abs(a)", true, "math"))
                Assert.False(parser.containsEnh());
        }

        [Fact]
        public void UnboundVariableOrTooSmallBufferFailsOutput()
        {
            using (var parser = new TermParser("a + 1", false, "math"))
            {
                // An unbound variable only shows up at output, which also checks the buffer size:
                // five bytes are too few for this program.
                var ex = Assert.Throws<ParserException>(() => parser.output(new byte[100]));
                Assert.Equal(ParserError.UnknownVariable, ex.Error);
                parser.SetVar("a", 1, ExprType.VerbalConversion);
                Assert.Equal(ParserError.FormulaTooLong, Assert.Throws<ParserException>(() => parser.output(new byte[5])).Error);
            }
        }

        [Fact]
        public void SingleVerbalVariableGivesVerbalType()
        {
            using (var parser = new TermParser("gear", false, "math"))
            {
                parser.SetVar("gear", 1, ExprType.VerbalConversion);
                // Only a lone verbal variable keeps the verbal type; any arithmetic on it makes
                // the result mathematical.
                Assert.Equal(ExprType.VerbalConversion, parser.getType());
            }
            using (var parser = new TermParser("gear + 1", false, "math"))
            {
                parser.SetVar("gear", 1, ExprType.VerbalConversion);
                Assert.Equal(ExprType.MathOrTextConversion, parser.getType());
            }
        }
    }
}
