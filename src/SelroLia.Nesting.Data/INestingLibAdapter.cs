/*
 * Declares the nesting engine contract: Run turns parts, sheets and figure parameters into a list
 * of sheet layouts, and Stop is its companion call.
 */
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace SelroLia.Nesting.Data
{
    public interface INestingLibAdapter
    {
        [HandleProcessCorruptedStateExceptions]
        List<SheetLayout> Run(IEnumerable<PartDefinition> parts, IEnumerable<SheetDefinition> sheets, FigureNestingParameters figureParams);
        void Stop();
    }
}
