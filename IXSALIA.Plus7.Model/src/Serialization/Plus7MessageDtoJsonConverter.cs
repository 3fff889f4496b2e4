/*
 * Reads a JSON message into its concrete message class. It loads the whole object into a token
 * tree, reads its Opcode, then converts that same tree into the matching class. It only reads,
 * because CanWrite is false and writing is left to Json.NET's default serialization.
 */
using System;
using IXSALIA.Plus7.Model.Message.FromBackendToSync;
using IXSALIA.Plus7.Model.Message.FromTerminalToSync;
using IXSALIA.Plus7.Model.Message.ToBackend;
using IXSALIA.Plus7.Model.Message.ToTerminal;
using IXSALIA.Plus7.Model.Message.ToTerminal.TerminalSettings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXSALIA.Plus7.Model.Serialization
{
    public class Plus7MessageDtoJsonConverter : JsonConverter
    {
        private static readonly Type baseMessageType = typeof(Plus7MessageDto);

        public override bool CanConvert(Type objectType)
        {
            // The direction matters: this asks whether Plus7MessageDto can be assigned to
            // objectType, so it is true for Plus7MessageDto and object but false for the concrete
            // message classes.
            return objectType.IsAssignableFrom(baseMessageType);
        }

        public override bool CanRead => true;

        /// <summary>
        /// Because this is false, Json.NET serializes messages itself, and WriteJson is never
        /// reached through the serializer.
        /// </summary>
        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole object is buffered first because Opcode may appear anywhere among the
            // properties and must be known before a type can be chosen.
            JToken o = JToken.ReadFrom(reader);

            var opcodeJson = o[nameof(Plus7MessageDto.Opcode)];
            if (opcodeJson == null)
            {
                // A message without Opcode cannot be typed, so it is rejected with an exception
                // that has no message text.
                throw new InvalidOperationException();
            }

            // Json.NET writes enums as numbers by default, so this reads what Serialize produced.
            // An integer with no matching enum member still converts here and then reaches the
            // default case.
            var opcode = opcodeJson.ToObject<Plus7MessageType>();

            // Each case converts the same buffered tree into one concrete class. A new message
            // type needs a case here, or it fails in the default branch.
            switch (opcode)
            {
                case Plus7MessageType.KnownRfidIdentificationTokenChanged:
                    // ToObject without a serializer argument uses a fresh default serializer, so
                    // the serializer passed into ReadJson does not apply to the message body.
                    return o.ToObject<KnownRfidIdentificationTokenChangedPlus7MessageDto>();

                case Plus7MessageType.KnownNfcIdentificationTokenChanged:
                    return o.ToObject<KnownNfcIdentificationTokenChangedPlus7MessageDto>();

                case Plus7MessageType.FullSyncV1:
                    return o.ToObject<FullSyncV1Plus7MessageDto>();
                case Plus7MessageType.FullSyncV2:
                    return o.ToObject<FullSyncV2Plus7MessageDto>();

                case Plus7MessageType.RequestFullSync:
                    return o.ToObject<RequestFullSyncPlus7MessageDto>();

                case Plus7MessageType.TerminalHello:
                    return o.ToObject<TerminalHelloPlus7MessageDto>();

                case Plus7MessageType.SendTimeBookingsToBackend:
                    return o.ToObject<SendTimeBookingsToBackendPlus7MessageDto>();

                case Plus7MessageType.SendTimeBookingsToSync:
                    return o.ToObject<SendTimeBookingsToSyncPlus7MessageDto>();

                case Plus7MessageType.TimeBookingsWereProcessed:
                    return o.ToObject<TimeBookingsWereProcessedPlus7MessageDto>();

                case Plus7MessageType.CalvemexWebConnectionStateChanged:
                    return o.ToObject<CalvemexWebConnectionStateChangedPlus7MessageDto>();

                case Plus7MessageType.Ping:
                    return o.ToObject<PingPlus7MessageDto>();

                case Plus7MessageType.Pong:
                    return o.ToObject<PongPlus7MessageDto>();

                case Plus7MessageType.SetTerminalSettings:
                    return o.ToObject<SetTerminalSettingsPlus7MessageDto>();

                case Plus7MessageType.RequestTerminalData:
                    return o.ToObject<RequestTerminalDataPlus7MessageDto>();

                case Plus7MessageType.AssignedPremiumTerminalAmountChanged:
                    return o.ToObject<AssignedPremiumTerminalAmountChangedPlus7MessageDto>();

                case Plus7MessageType.PremiumTerminalLimitChanged:
                    return o.ToObject<PremiumTerminalLimitChangedPlus7MessageDto>();

                case Plus7MessageType.RequestStaffInfoDataToSync:
                    return o.ToObject<RequestStaffInfoDataToSyncPlus7MessageDto>();

                case Plus7MessageType.RequestStaffInfoDataToBackend:
                    return o.ToObject<RequestStaffInfoDataToBackendPlus7MessageDto>();

                case Plus7MessageType.SendStaffInfoData:
                    return o.ToObject<SendStaffInfoDataPlus7MessageDto>();

                case Plus7MessageType.PremiumStatusChanged:
                    return o.ToObject<PremiumStatusChangedPlus7MessageDto>();

                case Plus7MessageType.UsedPremiumTerminalAmountChanged:
                    return o.ToObject<UsedPremiumTerminalAmountChangedPlus7MessageDto>();

                case Plus7MessageType.KnownStaffChanged:
                    return o.ToObject<KnownStaffChangedPlus7MessageDto>();

                default:
                    // Reached for any opcode without a case, including integers outside the
                    // defined members; the exception text names the opcode.
                    throw new NotImplementedException($"plus7 message type {opcode} is not supported");
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
