/*
 * Wraps an inner visitor so that a BoxElement lazily yields the inner result for each
 * IImportElement from BoxElement.enumerate, while any other element yields exactly one result.
 */
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model
{
    public static class RecursiveImportVisitor
    {
        public static IImportVisitor<IEnumerable<T>> Make <T>(IImportVisitor<T> inner)  
            => ImportVisitor.Make(
                (IImportElement element) => 
                    element is BoxElement boxElement 
                    ? BoxElement.enumerate(boxElement).OfType<IImportElement>().Select(e=>e.Accept(inner)) 
                    : new T[] { element.Accept(inner) } );
    }
}
