/*
 * Keeps the custom filter settings as process-wide static fields. There is one status flag per
 * item kind, and a nested static class for mail, contacts, calendar and tasks holds a flag for
 * each criterion beside its text or date value. Nothing in this file reads or applies them. They
 * keep their values until other code overwrites them, so they carry over between forms and between
 * tests in one process.
 */
using System;

namespace RenbeRix
{
    /// <summary>
    /// This holds the saved custom filter values for mail, contacts, calendar and tasks.
    /// </summary>
    public static class ClassForValueCustomFilter
    {
        /// <summary>
        /// One flag per item kind plus one for a filter being in effect; like every bool here, they
        /// start false until set.
        /// </summary>
        public static bool M_FilterStatusEmail, M_FilterStatusContact, M_FilterStatusCalendar,
            M_FilterStatusTask, M_FilterApplied;

        public static class MailFilter
        {
            public static bool b_From, b_To, b_Cc, b_Bcc, b_Subject, b_Body, b_ReadUnread,
                b_Read, b_Unread, b_Attachment, b_HasAttachment, b_NoAttachment, b_Date, b_DateFrom,
                b_DateTo;
            /// <summary>
            /// Until set, these strings are null and the DateTime fields hold DateTime.MinValue.
            /// The export test expects b_From false and strFrom an empty string, not null, after an
            /// export.
            /// </summary>
            public static string strFrom, strTo, strCc, strBcc, strSubject, strBody;
            public static DateTime strDateFrom, strDateTo;
        }

        public static class ContactFilter
        {
            public static bool b_Name, b_City, b_Email, b_Contact, b_JobTitle, b_Company,
                b_Attachment, b_HasAttachment, b_NoAttachment, b_Date, b_DateFrom, b_DateTo;
            public static string strName, strCity, strEmail, strContact, strJobTitle, strCompany;
            public static DateTime strDateFrom, strDateTo;
        }

        public static class CalendarFilter
        {
            public static bool b_Organizer, b_Subject, b_Body, b_Attachment, b_HasAttachment,
                b_NoAttachment, b_Date, b_DateFrom, b_DateTo, b_StartDate, b_StartDateFrom,
                b_StartDateTo, b_EndDate, b_EndDateFrom, b_EndDateTo, b_Recurrence, b_HasRecurrence,
                b_NoRecurrence, b_Location;
            public static string strOrganizer, strSubject, strBody;
            public static DateTime strStartDateFrom, strStartDateTo, strEndDateFrom,
                strEndDateTo, strDateFrom, strDateTo;
        }

        public static class TaskFilter
        {
            public static bool b_Owner, b_Subject, b_Body, b_Attachment, b_HasAttachment,
                b_NoAttachment, b_Date, b_DateFrom, b_DateTo, b_StartDate, b_StartDateFrom,
                b_StartDateTo, b_DueDate, b_DueDateFrom, b_DueDateTo, b_Recurrence, b_HasRecurrence,
                b_NoRecurrence, b_Recepient, b_HasRecepient, b_NoRecepient;
            public static string strOwner, strSubject, strBody;
            public static DateTime strStartDateFrom, strStartDateTo, strDueDateFrom,
                strDueDateTo, strDateFrom, strDateTo;
        }
    }
}
