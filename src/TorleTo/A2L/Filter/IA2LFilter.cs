/*
 * Filters a parsed A2L description, taking the parser and returning an A2LFilterResult.
 */
using TorleTo.A2L.Parser;

namespace TorleTo.A2L.Filter
{
  public interface IA2LFilter
  {
    A2LFilterResult PerformFiltering(A2LParser parserInstance);
  }
}
