/*
 * QR code record that ties an action code, employee, phone and reference number to an expiry, an
 * encoded value, a ticket number and an amount. It also holds two approval codes, each with its
 * own date, and create and update stamps.
 */
using System;

namespace NorlaTro.Models
{
    public class Qrcode
    {
        public decimal objid { get; set; }
        public string actioncode { get; set; }
        public string empcode { get; set; }
        public string phone { get; set; }
        public string refno { get; set; }
        public System.DateTime expire { get; set; }
        public string qrcodevalue { get; set; }
        public string ticketno { get; set; }
        public decimal amount { get; set; }
        public string approvedcode { get; set; }
        public System.DateTime pdate { get; set; }
        public string vapprovedcode { get; set; }
        public System.DateTime vdate { get; set; }
        public System.DateTime cdate { get; set; }
        public string cuser { get; set; }
        public System.DateTime ldate { get; set; }
        public string luser { get; set; }
    }
}
