/*
 * Contract for getting an integer list per chapter and array index.
 */
using System.Collections.Generic;

namespace ErstesVerschriften.Services
{
    public interface IErfolgskontrolleData
    {
        List<int> GetErfolgskontrolleIteration(int chapter, int currentArray);
    }
}
