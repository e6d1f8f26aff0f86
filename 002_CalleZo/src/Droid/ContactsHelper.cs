/*
 * Reads contacts from Android's contacts provider. GetContactListAsync runs on a background task
 * and queries every contact's id and display name. For each contact it runs three more queries
 * through Read, taking the first phone number, the first e-mail and the company. The finished list
 * is raised through ContactData and also returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;

namespace CalleZo.Droid
{
    /// <summary>
    /// Reads the phone's contacts: the list of them, and a contact's numbers, e-mails and company.
    /// </summary>
    public static class ContactsHelper
    {
        /// <summary>
        /// Raised with the contacts once they have been read.
        /// </summary>
        public static event Action<List<Contacts>> ContactData;

        public static Task<List<Contacts>> GetContactListAsync()
        {
            return Task.Run(() =>
            {
                var context = Android.App.Application.Context;
                var contacts = new List<Contacts>();
                using (var cursor = context.ContentResolver.Query(ContactsContract.Contacts.ContentUri,
                    new[] { ContactsContract.Contacts.InterfaceConsts.Id, ContactsContract.Contacts.InterfaceConsts.DisplayName }, null, null, null))
                {
                    while (cursor.MoveToNext())
                    {
                        string id = cursor.GetString(0);
                        contacts.Add(new Contacts
                        {
                            Name = cursor.GetString(1),
                            Number = GetNumbers(context, id).FirstOrDefault(),
                            Email = GetEmails(context, id).FirstOrDefault(),
                            Company = getCompanyName(context, id)
                        });
                    }
                }
                // The event fires on the worker thread before the task completes, so handlers that
                // touch views must move to the UI thread.
                ContactData?.Invoke(contacts);
                return contacts;
            });
        }

        public static IEnumerable<string> GetNumbers(Context context, string contactId)
        {
            return Read(context, ContactsContract.CommonDataKinds.Phone.ContentUri, ContactsContract.CommonDataKinds.Phone.Number, ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId, contactId);
        }

        public static IEnumerable<string> GetEmails(Context context, string contactId)
        {
            return Read(context, ContactsContract.CommonDataKinds.Email.ContentUri, ContactsContract.CommonDataKinds.Email.Address, ContactsContract.CommonDataKinds.Email.InterfaceConsts.ContactId, contactId);
        }

        public static string getCompanyName(Context context, string contactId)
        {
            return Read(context, ContactsContract.Data.ContentUri, ContactsContract.CommonDataKinds.Organization.Company, ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId, contactId).FirstOrDefault();
        }

        /// <summary>
        /// Returns every value of the given column for rows whose idColumn equals contactId, in
        /// provider order, or an empty list when none match.
        /// </summary>
        private static List<string> Read(Context context, Android.Net.Uri uri, string column, string idColumn, string contactId)
        {
            var values = new List<string>();
            // The id is passed as a selection argument for the ? placeholder rather than written
            // into the query text.
            using (var cursor = context.ContentResolver.Query(uri, new[] { column }, idColumn + " = ?", new[] { contactId }, null))
            {
                while (cursor.MoveToNext())
                    values.Add(cursor.GetString(0));
            }
            return values;
        }
    }
}
