/*
 * Staff CSV columns with implicit values from PersNr 0 to Vertragart 28. Each value follows the
 * member's position, so inserting or reordering members shifts every later value.
 */
namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion.CalveMex5
{
    public enum StaffCsvColumnType
    {
        PersNr,

        Kartennr,

        Anrede,

        Name,

        Vorname,

        Strasse,

        Plz,

        Wohnort,

        Region,

        Telefon,

        Mobil,

        Fax,

        Email,

        GebDat,

        Antritt,

        Austritt,

        Famstand,

        Anzkinder,

        Religion,

        BankIban,

        BankBic,

        BankInstitutName,

        BankKontoinhaber,

        Krankenkas,

        Versichnr,

        Taetigkeit,

        Ausbildung,

        Staatsan,

        Vertragart
    }
}
