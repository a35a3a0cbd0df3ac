/*
 * User and employee profile record covering login, personal, address, branch and credit fields,
 * plus read-only properties that format values for display. Each labelled display property trims
 * its source and puts a Thai label in front. Because of the null-conditional operator, a null
 * source gives the label followed by nothing, not an exception.
 */
using System;
using NorlaTro.Helpers;

namespace NorlaTro.Models
{
    public class UserProfiles
    {
        public decimal objid { get; set; }
        public string username { get; set; }
        public string userpass { get; set; }
        public string usergroup { get; set; }
        public string usertype { get; set; }
        public string empcode { get; set; }
        public string title_th { get; set; }
        public string firstname_th { get; set; }
        public string lastname_th { get; set; }
        public string title_en { get; set; }
        public string firstname_en { get; set; }
        public string lastname_en { get; set; }
        public string idcardno { get; set; }
        public string nickname { get; set; }
        public string present_address { get; set; }
        public string moo { get; set; }
        public string soi { get; set; }
        public string road { get; set; }
        public string sub_district { get; set; }
        public string districts { get; set; }
        public string province { get; set; }
        public string post_code { get; set; }
        public string telephone { get; set; }
        public string mobile { get; set; }
        public string email { get; set; }
        public string imagefilename { get; set; }
        public string brcode { get; set; }
        public string department { get; set; }
        public string position { get; set; }
        public string remark { get; set; }
        public string pstatus { get; set; }
        public System.DateTime cdate { get; set; }
        public string cuser { get; set; }
        public System.DateTime ldate { get; set; }
        public string luser { get; set; }
        public string brname { get; set; }
        public decimal credit_amt { get; set; }
        public decimal use_amt { get; set; }
        public decimal remain_amt { get; set; }
        public string iscreditpos { get; set; }

        public string department_display
        {
            get
            {
                // A department of " Sales " becomes the label followed by Sales, since
                // interpolation renders the trimmed value and turns a null into empty text.
                return $"แผนก : {department?.Trim()}";
            }
        }

        public string position_display
        {
            get
            {
                return $"ตำแหน่ง : {position?.Trim()}";
            }
        }

        public string brname_display
        {
            get
            {
                return $"สาขา : {brname?.Trim()}";
            }
        }

        public string fullname
        {
            get
            {
                // Joins the trimmed Thai first and last names with one space. When both are null
                // the result is a single space, not an empty string.
                return $"{firstname_th?.Trim()} {lastname_th?.Trim()}";
            }
        }

        public string imageurl
        {
            get
            {
                // When imagefilename is null or empty, this falls back to the trimmed mobile
                // number plus .jpg, so mobile "123" gives ImageHost followed by 123.jpg. A
                // whitespace-only imagefilename skips that fallback and trims to empty, leaving
                // the host alone.
                return $"{ProjectConstant.ImageHost}{(string.IsNullOrEmpty(imagefilename) ? $"{mobile?.Trim()}.jpg" : imagefilename?.Trim())}";
            }
        }
    }
}
