/*
 * Pairs a GSDML data type with two Type values, one for the data item class and one for its
 * control class. All three readonly fields are set once, by the constructor.
 */
using System;
using ZENBELIO.PROFINET.GSDML.V2_2;

namespace ZENBELIO.PROFINET.GSDML
{
    public struct DateItemTypeMapping
    {
        public readonly DataTypeEnumT GSDMLDataType;
        public readonly Type DataItemType;
        public readonly Type DataItemControlType;


        public DateItemTypeMapping(DataTypeEnumT GSDMLDataType, Type DataItemType, Type DataItemControlType)
        {
            this.GSDMLDataType = GSDMLDataType;
            this.DataItemType = DataItemType;
            this.DataItemControlType = DataItemControlType;
        }
    }
}
