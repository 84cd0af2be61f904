/*
 * Holds one notification: an integer Id, two long values Desde and Hasta, and ten message strings,
 * one per suffix from En to Zh.
 */
namespace CustomFolder3
{
    internal class Notificacion
    {
        public int Id { get; set; }
        public long Desde { get; set; }
        public long Hasta { get; set; }
        public string MensajeEn { get; set; }
        public string MensajeEs { get; set; }
        public string MensajeFr { get; set; }
        public string MensajeIt { get; set; }
        public string MensajePt { get; set; }
        public string MensajeRu { get; set; }
        public string MensajeDe { get; set; }
        public string MensajeKo { get; set; }
        public string MensajeNl { get; set; }
        public string MensajeZh { get; set; }
    }
}
