/*
 * Static helpers that fetch lookups from a layout repository obtained from Factory and build a
 * mail recipient list from email messages. The three getters each create a new repository and
 * return its result unchanged: module types, per-module field label data and an assessment master
 * keyed by int. SendForm16DocToEmployeeMail sends nothing itself; it gathers each message's To
 * value and record id into a dictionary for the caller.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using System;
using System.Collections.Generic;

namespace HrmsApi.Models
{
    public class MasterTypes
    {
        public int iTypeId { get; set; }
        public string sModuleName { get; set; }

        public static Dictionary<int, string> GetModuleTypes()
        {
            LayoutRepository oLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");
            return oLayoutRepository.getModuleTypes();
        }
        public static List<RenameLabelsDS> GetEachModuleFieldData()
        {
            LayoutRepository oLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");
            return oLayoutRepository.geteachModuleFieldData();
        }
        public static Dictionary<int, string> GetAssessmentMaster()
        {
            LayoutRepository oLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");
            return oLayoutRepository.GetAssessMaster_Form16();
        }

        /// <summary>
        /// Pairs each message's To value with its iRecordId as text, skipping messages whose To
        /// prints as empty. A null or empty list gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> SendForm16DocToEmployeeMail(List<EMailMessage> lstEMailMessage)
        {
            Dictionary<string, object> _oDictOut = new Dictionary<string, object>();
            List<ValueNamePair> _lstEmailIds = new List<ValueNamePair>();
            try
            {
                if (lstEMailMessage != null && lstEMailMessage.Count > 0)
                {
                    for (int _iMailCount = 0; _iMailCount < lstEMailMessage.Count; _iMailCount++)
                    {
                        if (!string.IsNullOrEmpty(lstEMailMessage[_iMailCount].To.ToString()))
                        {
                            _lstEmailIds.Add(new ValueNamePair()
                            {
                                Value = lstEMailMessage[_iMailCount].To,
                                Id = lstEMailMessage[_iMailCount].iRecordId.ToString()
                            });
                        }
                    }
                }

                // The "EmailIds" key appears only when at least one recipient was collected, so
                // callers must check for the key rather than for an empty list.
                if (_lstEmailIds.Count > 0)
                {
                    _oDictOut.Add("EmailIds", _lstEmailIds);
                }

            }
            catch (Exception)
            {
                throw;
            }
            return _oDictOut;
        }
    }
}
