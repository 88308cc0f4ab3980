/*
 * Declares link handling: restoring previous links, checking linkability and describing missing
 * links.
 */
using RaceCon.Common;

namespace RaceCon.Model
{
  public interface IInputProvider
  {
    void restorePreviousLinks();
    bool isLinkable();
    string createMissingLinkString();
  }

}
