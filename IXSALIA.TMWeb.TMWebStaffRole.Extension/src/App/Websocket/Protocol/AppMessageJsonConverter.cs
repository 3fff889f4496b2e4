/*
 * Deserializes incoming app messages polymorphically. ReadJson loads the whole JSON object, reads
 * its Type property case-insensitively, looks up the concrete message class in a fixed table and
 * lets the serializer fill that class. CanWrite is false, so Newtonsoft never calls WriteJson and
 * writes outgoing messages with its default handling.
 */
using System;
using System.Collections.Generic;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message;
using IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol.Message.UpdatedEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXSALIA.TMWeb.TMWebStaffRole.Extension.App.Websocket.Protocol
{
	/// <summary>
	/// Reads an app message into the message class its "Type" names; an unknown type is refused.
	/// </summary>
	public class AppMessageJsonConverter : JsonConverter
	{
		/// <summary>
		/// A message type absent from this table is refused even if the enum defines it.
		/// </summary>
		private static readonly IDictionary<AppMessageType, Type> messageTypes = new Dictionary<AppMessageType, Type>
		{
			{ AppMessageType.ApiInformation, typeof(ApiInformationAppMessageDto) },
			{ AppMessageType.UpdatedStaffLeaveInformation, typeof(UpdatedStaffLeaveInformationAppMessageDto) },
			{ AppMessageType.UpdatedStaff, typeof(UpdatedStaffAppMessageDto) },
			{ AppMessageType.UpdatedUser, typeof(UpdatedUserAppMessageDto) },
			{ AppMessageType.UpdatedTimeAccountInformation, typeof(UpdatedTimeAccountInformationAppMessageDto) },
			{ AppMessageType.UpdatedLastWorkingTimes, typeof(UpdatedLastWorkingTimesAppMessageDto) },
			{ AppMessageType.UpdatedLastTotalTimes, typeof(UpdatedLastTotalTimesAppMessageDto) },
		};

		public override bool CanWrite => false;

		public override bool CanConvert(Type objectType) => objectType == typeof(AppMessageDto);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			JObject message = JObject.Load(reader);
			AppMessageType? type = message.GetValue(nameof(AppMessageDto.Type), StringComparison.OrdinalIgnoreCase)?.ToObject<AppMessageType?>();

			// A missing Type property yields null through the null-conditional and lands here too.
			if (type == null || !messageTypes.TryGetValue(type.Value, out Type messageType))
			{
				throw new JsonSerializationException($"unknown app message type {type}");
			}

			// Passing the serializer keeps its settings; CanConvert matches only the exact base
			// AppMessageDto, so the concrete class does not re-enter this converter.
			return message.ToObject(messageType, serializer);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
