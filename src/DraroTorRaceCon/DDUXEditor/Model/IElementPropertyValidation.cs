/*
 * Lets an element report whether its data may be sent without value validation.
 */
using System;

namespace DraroTorRaceCon.DDUXEditor.Model
{
    public interface IElementPropertyValidation
    {
        Boolean SendDataWithoutValueValidation();
    }
}
