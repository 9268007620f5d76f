/*
 * Maps a numeric device code to a fixed description: its kind, its family, its relay, input and
 * IsCDBDynSens flags, and the quantities it outputs. Setting Code2 performs the lookup once and
 * caches the matching entry. Every read-only property and HasOutQuan then read that cached entry,
 * so they always reflect the last code set.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Looks up the device code set through Code2. A code that is not in the table resolves to
    /// skUnknown, sfUnknown, every flag false and no output quantity.
    /// </summary>
    public class SensTypeResolver
    {
        /// <summary>
        /// One row of the table. The resolver never changes a row after building it.
        /// </summary>
        private class SensType
        {
            public SensKindEnum Kind;
            public SensFamilyEnum Family;
            public bool HasRelays;
            public bool HasInputs;
            public bool IsCDBDynSens;
            /// <summary>
            /// When no quantities are given, params yields an empty array rather than null.
            /// HasOutQuan on a P-family entry or on Unknown therefore returns false instead of
            /// throwing.
            /// </summary>
            public QuanKindEnum[] OutQuans;

            public SensType(SensKindEnum kind, SensFamilyEnum family, bool hasRelays, bool hasInputs, bool isCDBDynSens, params QuanKindEnum[] outQuans)
            {
                Kind = kind;
                Family = family;
                HasRelays = hasRelays;
                HasInputs = hasInputs;
                IsCDBDynSens = isCDBDynSens;
                OutQuans = outQuans;
            }
        }

        private const QuanKindEnum T = QuanKindEnum.qkTemper;
        private const QuanKindEnum RH = QuanKindEnum.qkRelHum;
        private const QuanKindEnum P = QuanKindEnum.qkAtmPre;
        private const QuanKindEnum CO2 = QuanKindEnum.qkCO2;

        /// <summary>
        /// Shared fallback for codes absent from the table and for a resolver whose Code2 was never
        /// set.
        /// </summary>
        private static readonly SensType Unknown = new SensType(SensKindEnum.skUnknown, SensFamilyEnum.sfUnknown, false, false, false);

        /// <summary>
        /// Tx and Hx entries differ in the relay flag. Among the Hx entries only 4011 has inputs,
        /// and only 8300 and 2520 set IsCDBDynSens. Codes are dictionary keys, so a duplicate would
        /// make the static initializer throw.
        /// </summary>
        private static readonly Dictionary<ushort, SensType> SensTypesByCode = new Dictionary<ushort, SensType>
        {
            { 4001, new SensType(SensKindEnum.skTx5xx, SensFamilyEnum.sfT, false, false, false, T, RH) },
            { 4002, new SensType(SensKindEnum.skTx5xxP, SensFamilyEnum.sfT, false, false, false, T, RH, P) },
            { 4003, new SensType(SensKindEnum.skTx5xxCO2, SensFamilyEnum.sfT, false, false, false, T, RH, CO2) },
            { 4011, new SensType(SensKindEnum.skHx5xx, SensFamilyEnum.sfT, true, true, false, T, RH) },
            { 4012, new SensType(SensKindEnum.skHx5xxP, SensFamilyEnum.sfT, true, false, false, T, RH, P) },
            { 4013, new SensType(SensKindEnum.skHx5xxCO2, SensFamilyEnum.sfT, true, false, false, T, RH, CO2) },
            { 8510, new SensType(SensKindEnum.skP8510, SensFamilyEnum.sfP, false, false, false) },
            { 8511, new SensType(SensKindEnum.skP8511, SensFamilyEnum.sfP, false, false, false) },
            { 8541, new SensType(SensKindEnum.skP8541, SensFamilyEnum.sfP, false, false, false) },
            { 8610, new SensType(SensKindEnum.skP8610, SensFamilyEnum.sfP, false, false, false) },
            { 8631, new SensType(SensKindEnum.skP8631, SensFamilyEnum.sfP, false, false, false) },
            { 8300, new SensType(SensKindEnum.skP83xxBinIn, SensFamilyEnum.sfP, false, false, true) },
            { 2520, new SensType(SensKindEnum.skP2520, SensFamilyEnum.sfP, false, false, true) },
        };

        private ushort code2;
        private SensType sensType = Unknown;

        public ushort Code2
        {
            get { return code2; }
            set
            {
                code2 = value;
                // TryGetValue leaves sensType null on a miss, so it must be reset to Unknown or
                // every property would throw. The raw code is still kept, so 1234 reads back as
                // 1234 with kind skUnknown.
                if (!SensTypesByCode.TryGetValue(value, out sensType))
                    sensType = Unknown;
            }
        }

        public SensKindEnum Kind => sensType.Kind;
        public SensFamilyEnum Family => sensType.Family;
        public bool HasRelays => sensType.HasRelays;
        public bool HasInputs => sensType.HasInputs;
        public bool IsCDBDynSens => sensType.IsCDBDynSens;

        /// <summary>
        /// Linear search through at most three entries: for 4002 it finds qkAtmPre, for 4001 it
        /// does not.
        /// </summary>
        public bool HasOutQuan(QuanKindEnum quan) => sensType.OutQuans.Contains(quan);
    }
}
