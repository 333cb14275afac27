/*
 * Kinds of number a numeric editor accepts; None is the default value.
 */
using System;

namespace SlBrickControl.GridManager.NumericEditor
{
    public enum NumericType
    {
        None,
        PositiveInteger,
        Integer,
        PositiveDecimal,
        Decimal
 
    }
    
}
