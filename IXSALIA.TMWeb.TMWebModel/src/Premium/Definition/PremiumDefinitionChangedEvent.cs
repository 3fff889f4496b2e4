/*
 * Change event for a PremiumDefinitionDto; both constructors forward their arguments unchanged to
 * DtoChangedEvent.
 */
using IXSALIA.TMWeb.TMWebModel.Premium.Definition;

namespace IXSALIA.TMWeb.TMWebModel.Premium.Definition
{
   public class PremiumDefinitionChangedEvent : DtoChangedEvent<PremiumDefinitionDto>
   {
      public PremiumDefinitionChangedEvent(ChangedEventType changedEvent, PremiumDefinitionDto premiumDefinition)
         : base(changedEvent, premiumDefinition)
      {
      }

      /// <summary>
      /// This overload passes the new and previous definitions instead of an explicit
      /// ChangedEventType.
      /// </summary>
      public PremiumDefinitionChangedEvent(PremiumDefinitionDto premiumDefinition, PremiumDefinitionDto oldPremiumDefinition)
         : base(premiumDefinition, oldPremiumDefinition)
      { }
   }
}
