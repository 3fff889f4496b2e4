using IXSALIA.Library.Utils.Common;


namespace IXSALIA.TMWeb.TMWebModel.Staff
{
   /// <summary>
   /// DTO for staff with minimum data <para />
   /// Used by modules that only process basic staff information.
   /// </summary>
   /// <example> 
   /// Student, Workflow
   /// 
   /// Use <see cref="StaffDto"/> as arrow of abstraction. :-)
   /// </example>
   public class BasicStaffDto
   {
      /// <summary>
      /// Kept parameterless for object initializers and deserialization.
      /// </summary>
      public BasicStaffDto()
      {
      }

      public BasicStaffDto(StaffDto dto)
      {
         // Throws through EnsureNotNull when dto is null.
         ImportStaffDto(dto);
      }

      /// <summary>
      /// staff id
      /// </summary>
      /// <remarks>
      /// Used by constructor.
      /// </remarks>
      public long Id { get; set; }

      /// <summary>
      /// First name
      /// </summary>
      public string Forename { get; set; }

      /// <summary>
      /// Last name
      /// </summary>
      public string Surname { get; set; }

      /// <summary>
      /// Unique staff number
      /// </summary>
      public long StaffNumber { get; set; }
      
      /// <summary>
      /// Copies only the four basic fields; tokens, UserId and IsActive are left out.
      /// </summary>
      public void ImportStaffDto(StaffDto dto)
      {
         CheckUtils.EnsureNotNull(dto);

         Id = dto.Id;
         Forename = dto.Forename;
         Surname = dto.Surname;
         StaffNumber = dto.StaffNumber;
      }
   }
}
