/*
 * Checks, from a device code, whether a device is of the kind a given parser handles, throwing
 * ParseException from CheckDeviceIsSupported when it is not. Most classes wrap the code in a
 * SensTypeResolver and test its family, kind, relays, inputs or output quantities; the third-party
 * check compares the raw code instead. Parsers build a diagnostic after the device field is
 * verified and call CheckDeviceIsSupported before anything else.
 */
using System;

namespace WebSensorParser.Verifiers
{
    public abstract class DiagBase
    {
        public abstract void CheckDeviceIsSupported();
    }

    public abstract class SensDiag : DiagBase
    {
        /// <summary>
        /// Set only by the devCode constructor; the parameterless one leaves it null, so a subclass
        /// built that way must not use it.
        /// </summary>
        protected SensTypeResolver sensType;

        public SensDiag()
        {
        }

        public SensDiag(ushort devCode)
        {
            // The resolver receives the code through Code2 and answers all the later kind
            // questions from it.
            sensType = new SensTypeResolver();
            sensType.Code2 = devCode;
        }
    }

    public class P2520Diag : SensDiag
    {
        public P2520Diag(ushort devCode) : base(devCode) { }
        public override void CheckDeviceIsSupported()
        {
            if (sensType.Kind != SensKindEnum.skP2520 || !sensType.IsCDBDynSens)
                throw new ParseException($"P2520 device expected but kind is ({sensType.Kind})");
        }
    }

    public class _3rdPtyDevDiag : SensDiag
    {
        /// <summary>
        /// This class keeps its own copy of the code and uses the parameterless base constructor,
        /// so sensType stays null here.
        /// </summary>
        private ushort devCode;
        public _3rdPtyDevDiag(ushort devCode)
        {
            this.devCode = devCode;
        }

        public override void CheckDeviceIsSupported()
        {
            // Only the exact code 0xFFDD (65501) is accepted.
            if (devCode != 0xFFDD)
                throw new ParseException($"3rd party device expected but devCode is ({devCode})");
        }
    }

    public class P8xxxBinInDiag : SensDiag
    {
        public P8xxxBinInDiag(ushort devCode) : base(devCode) { }
        public override void CheckDeviceIsSupported()
        {
            // Any P-family device that is also a dynamic-channel device passes, whatever its kind.
            if (sensType.Family != SensFamilyEnum.sfP || !sensType.IsCDBDynSens)
                throw new ParseException("PxxxBinIn device expected");
        }
    }

    public class P85xxDiag : SensDiag
    {
        public P85xxDiag(ushort devCode) : base(devCode) { }

        public bool HasChannel(int chNum)
        {
            // skP8541 has channels 1..4 and skP8631 has 1..3; skP8511, skP8510 and skP8610 have
            // only channel 1, and any other kind has none. This method does not call
            // CheckDeviceIsSupported.
            switch (sensType.Kind)
            {
                case SensKindEnum.skP8511:
                    return chNum == 1;
                case SensKindEnum.skP8541:
                    return chNum >= 1 && chNum <= 4;
                case SensKindEnum.skP8510:
                    return chNum == 1;
                case SensKindEnum.skP8610:
                    return chNum == 1;
                case SensKindEnum.skP8631:
                    return chNum >= 1 && chNum <= 3;
            default:
                    return false;
            }
        }


        public override void CheckDeviceIsSupported()
        {
            // Only the family is checked, so a P-family kind with no entry in HasChannel still
            // passes.
            if (sensType.Family != SensFamilyEnum.sfP)
                throw new ParseException($"P85xx device expected");
        }
    }

    public abstract class TxHxDiag : SensDiag
    {
        public TxHxDiag(ushort devCode) : base(devCode) { }

        public enum QuantityEnum
        {
            Temp
            , RelHum
            , CompQuant
            , Pressure
            , CO2
        }


        public bool HasQuantity(QuantityEnum quantity)
        {
            // The device is checked first, so an unsupported device throws ParseException instead
            // of returning false.
            CheckDeviceIsSupported();
            switch (quantity)
            {
                case QuantityEnum.Temp:
                {
                    return sensType.HasOutQuan(QuanKindEnum.qkTemper);
                }
                case QuantityEnum.RelHum:
                {
                    return sensType.HasOutQuan(QuanKindEnum.qkRelHum);
                }
                case QuantityEnum.CompQuant:
                {
                    // The computed quantity needs both temperature and humidity outputs.
                    return sensType.HasOutQuan(QuanKindEnum.qkTemper) && sensType.HasOutQuan(QuanKindEnum.qkRelHum);
                }
                case QuantityEnum.Pressure:
                {
                    return sensType.HasOutQuan(QuanKindEnum.qkAtmPre);
                }
                case QuantityEnum.CO2:
                {
                    return sensType.HasOutQuan(QuanKindEnum.qkCO2);
                }
                // Reached only by an integer cast to QuantityEnum that matches no defined member.
                default:
                    throw new NotImplementedException(
                        $"{nameof(TxHxDiag)}.{nameof(HasQuantity)} Unkown {nameof(quantity)} : {quantity}");
            }
        }
    }

    public class TxxxxDiag : TxHxDiag
    {
        public TxxxxDiag(ushort devCode) : base(devCode) { }

        public override void CheckDeviceIsSupported()
        {
            // The T family is split on relays: this class needs a device without relays and
            // HxxxxDiag needs one with relays.
            if (sensType.Family != SensFamilyEnum.sfT || sensType.HasRelays)
                throw new ParseException(
                    $"Txxxx device expected but kind is ({sensType.Kind})");
        }
    }

    public class HxxxxDiag : TxHxDiag
    {
        public HxxxxDiag(ushort devCode) : base(devCode) { }

        public override void CheckDeviceIsSupported()
        {
            if (sensType.Family != SensFamilyEnum.sfT || !sensType.HasRelays)
                throw new ParseException(
                    $"Hxxxx device expected but kind is ({sensType.Kind})");

        }

        public bool HasBinInputs
        {
            get
            {
                // Like HasQuantity, this rejects an unsupported device before answering.
                CheckDeviceIsSupported();
                return sensType.HasInputs;
            }
        }
    }

    public class TxxxxCO2Diag : TxHxDiag
    {
        public TxxxxCO2Diag(ushort devCode) : base(devCode) { }

        public override void CheckDeviceIsSupported()
        {
            if (sensType.Family != SensFamilyEnum.sfT || sensType.HasRelays || !sensType.HasOutQuan(QuanKindEnum.qkCO2))
                throw new ParseException(
                    $"Txxxx CO2 device expected but kind is ({sensType.Kind})");
        }
    }

    public class HxxxxCO2Diag : TxHxDiag
    {
        public HxxxxCO2Diag(ushort devCode) : base(devCode) { }

        public override void CheckDeviceIsSupported()
        {
            // All three conditions are needed: T family, relays and a CO2 output; any one missing
            // fails.
            if (sensType.Family != SensFamilyEnum.sfT || !sensType.HasRelays || !sensType.HasOutQuan(QuanKindEnum.qkCO2))
                throw new ParseException(
                    $"Hxxxx CO2 device expected but kind is ({sensType.Kind})");
        }

    }
}
