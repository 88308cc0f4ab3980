/*
 * Text formatting contract with a settable font size and content alignment.
 */
using System.Drawing;
using RaceCon.DisplayRenderer;

namespace RaceCon.Model.DisplayElements
{
    public interface ITextFormat
    {
        FontSize FontSize {get; set;}
        ContentAlignment Alignment {get;set;}
    }

}
