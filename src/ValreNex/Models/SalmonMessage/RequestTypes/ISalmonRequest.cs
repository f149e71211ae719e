/*
 * Declares what each request type must provide: text serialization, symbol output, and accepting a
 * Guid string.
 */
using System;
using System.Collections.Generic;

namespace ValreNex.Models.SalmonMessage.RequestTypes
{
    public interface ISalmonRequest
        {
            String Serialize();
            String SymbolLine();
            List<String> GenesisSymbol();
            void Guid(string value);
        }
}
