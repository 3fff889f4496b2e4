/*
 * Tests Plus7MessageConvert, which reads JSON into the Plus7MessageDto subclass chosen by its
 * Opcode. Each opcode is read as number and as name, backend sync messages go through the
 * connection's byte path and back, and malformed input must raise a given exception type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXSALIA.Plus7.Model;
using IXSALIA.Plus7.Model.Dto.Date;
using IXSALIA.Plus7.Model.Dto.Staff;
using IXSALIA.Plus7.Model.Dto.StaffInfo;
using IXSALIA.Plus7.Model.Dto.StaffInfo.Overall;
using IXSALIA.Plus7.Model.Dto.StaffInfo.PreviousBooking;
using IXSALIA.Plus7.Model.Dto.TimeBooking;
using IXSALIA.Plus7.Model.Message;
using IXSALIA.Plus7.Model.Message.FromBackendToSync;
using IXSALIA.Plus7.Model.Message.ToBackend;
using IXSALIA.Plus7.Model.Message.ToTerminal;
using IXSALIA.Plus7.Model.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Plus7Model.Tests
{
	public class Plus7MessageConvertTests
	{
		private static readonly DateTimeOffset timestamp = new DateTimeOffset(2024, 5, 2, 8, 0, 0, TimeSpan.FromHours(2));
		/// <summary>
		/// uid and staff are reused in several messages, so the same nested DTOs appear at more
		/// than one place in a message tree.
		/// </summary>
		private static readonly UidDto uid = new UidDto { TransponderType = Plus7TransponderType.NFC, Bytes = "0A0B0C0D" };
		private static readonly KnownStaffSyncDto staff = new KnownStaffSyncDto { Id = 7, StaffNumber = 1007, Forename = "Ann", Surname = "Lee", RfidIdentificationToken = 99, NfcIdentificationToken = "0A0B" };

		/// <summary>
		/// Every enum value becomes a theory case, so each value must be readable by
		/// DeserializeFromString for the tests to pass.
		/// </summary>
		public static IEnumerable<object[]> Opcodes =>
			Enum.GetValues(typeof(Plus7MessageType)).Cast<Plus7MessageType>().Select(opcode => new object[] { opcode });

		/// <summary>Messages the backend reads from the sync connection, then those it sends on it.</summary>
		public static IEnumerable<object[]> SyncMessages => new Plus7MessageDto[]
		{
			new SendTimeBookingsToBackendPlus7MessageDto
			{
				// Header fields are filled so the round trip covers them beside the nested booking
				// list.
				TransactionId = 5, ReceiverManagedTerminalId = 3,
				TimeBookings = new[] { new SendTimeBookingToBackendDto { Id = 1, TerminalId = 2, BookingTimestamp = timestamp, BookingType = Plus7BookingType.Come, UID = uid } }
			},
			new RequestStaffInfoDataToBackendPlus7MessageDto { TransactionId = 6, ReceiverManagedTerminalId = 3, UID = uid },
			new UsedPremiumTerminalAmountChangedPlus7MessageDto { UsedPremiumTerminals = 4 },
			new TimeBookingsWereProcessedPlus7MessageDto
			{
				ReceiverManagedTerminalId = 3,
				Results = new[] { new TimeBookingProcessingResultDto { TimeBookingId = 1, WasSuccessful = true }, new TimeBookingProcessingResultDto { TimeBookingId = 2 } }
			},
			new SendStaffInfoDataPlus7MessageDto
			{
				TransactionId = 6, ReceiverManagedTerminalId = 3, ResultType = SendStaffInfoResultType.Successful,
				StaffInfo = new StaffInfoSyncDto
				{
					Overall = new OverallStaffInfoSyncDto { Id = 7, StaffNumber = 1007, Surname = "Lee", CurrentWorkingDay = new DateForSyncDto { Year = 2024, Month = 5, Day = 2 } },
					PreviousTimeBookings = new[] { new PreviousTimeBookingOfStaffSyncDto { Timestamp = timestamp, BookingType = Plus7BookingType.Go } }
				}
			},
			new KnownStaffChangedPlus7MessageDto { ChangeType = ChangeType.Edited, KnownStaff = staff, OldKnownStaff = new KnownStaffSyncDto { Id = 7, Surname = "Li" } },
			new FullSyncV2Plus7MessageDto { KnownStaff = new[] { staff } },
			new PremiumTerminalLimitChangedPlus7MessageDto { Limit = 10 }
		}.Select(message => new object[] { message });

		[Theory]
		[MemberData(nameof(Opcodes))]
		public void DeserializeFromString_ReadsEveryOpcodeAsNumberOrNameIntoItsMessageClass(Plus7MessageType opcode)
		{
			// A message holding only the opcode must still be read; this line uses the integer
			// value, the next its name.
			Assert.Equal(opcode, Plus7MessageConvert.DeserializeFromString($"{{\"Opcode\":{(int)opcode}}}").Opcode);
			Assert.Equal(opcode, Plus7MessageConvert.DeserializeFromString($"{{\"Opcode\":\"{opcode}\"}}").Opcode);
		}

		[Theory]
		[MemberData(nameof(SyncMessages))]
		public void SyncMessage_SurvivesWireRoundTrip(Plus7MessageDto message)
		{
			// sent as the connection sends (default serializer, UTF-8), read as it reads
			byte[] sent = Plus7MessageConvert.Encoding.GetBytes(JsonConvert.SerializeObject(message));

			Plus7MessageDto received = Plus7MessageConvert.Deserialize(sent);

			// IsType demands the exact class, so the opcode must select the subclass that was
			// sent.
			Assert.IsType(message.GetType(), received);
			// Parsed trees ignore property order and whitespace; comparing the sent text with
			// SerializeToString of the result exposes properties lost or renamed either way.
			Assert.True(JToken.DeepEquals(
				JToken.Parse(Plus7MessageConvert.Encoding.GetString(sent)),
				JToken.Parse(Plus7MessageConvert.SerializeToString(received))));
		}

		/// <summary>
		/// 9999 is no known opcode and NoSuchMessage no enum name; the third case lacks Opcode and
		/// the fourth is cut off.
		/// </summary>
		[Theory]
		[InlineData("{\"Opcode\":9999}", typeof(NotImplementedException))]
		[InlineData("{\"Opcode\":\"NoSuchMessage\"}", typeof(ArgumentException))]
		[InlineData("{\"TransactionId\":1}", typeof(InvalidOperationException))]
		[InlineData("{\"Opcode\":", typeof(JsonReaderException))]
		public void DeserializeFromString_RejectsUnreadableMessage(string json, Type exceptionType)
		{
			// Assert.Throws with a type matches only that exact type, not a derived one.
			Assert.Throws(exceptionType, () => Plus7MessageConvert.DeserializeFromString(json));
		}
	}
}
