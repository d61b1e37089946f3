/*
 * Returns one page of a menu's main view by loading a MainViewModel for the given menu and page
 * number, then sending its mainViewDS as the records.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class MainViewController : BaseController
    {
        public ResponseDS Get(int iMenuId, int iPageNumber, int iPageLimit = 30, int iFlag = 0)
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                MainViewModel mainViewModel = new MainViewModel();
                Dictionary<string, object> Certain_Details = new Dictionary<string, object>();
                // A positive iFlag is passed to Load as EssTabType together with IsMenuId 1. With
                // the default 0, Load gets an empty dictionary.
                if (iFlag > 0)
                {
                    Certain_Details.Add("EssTabType", iFlag);
                    Certain_Details.Add("IsMenuId", 1);
                }
                // Set before Load, so count stays 1 even if loading throws.
                responseDS.count = 1;
                mainViewModel.Load(iMenuId,iPageNumber, Certain_Details);
                responseDS.records = mainViewModel.mainViewDS;
                responseDS.status = 1;
            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }

            return responseDS;
        }

    }
}
