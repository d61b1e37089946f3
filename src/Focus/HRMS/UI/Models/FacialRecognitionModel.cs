/*
 * Saves a facial-recognition record and then its images. When iTransId is set, Save updates that
 * row; otherwise it inserts a row under the next id. It passes the id it used to SaveFiles, so the
 * files link to that record.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A facial-recognition record (tPay_FacialRecognition) with the employee's images in the file store.
    /// </summary>
    public class FacialRecognitionModel : FormBase
    {
        public string sDocNo { get; set; }

        public int iEmpId { get; set; }

        public string sRemarks { get; set; }

        public override int Save()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            int iSavedTransId = iTransId;
            if (iSavedTransId > 0)
                CommonMethodsRepository.Query(sCompanyCode, "update tPay_FacialRecognition set sDocNo = @p0, iEmpId = @p1, sRemarks = @p2 where iTransId = @p3",
                    sDocNo, iEmpId, sRemarks, iSavedTransId);
            else
            {
                // A new id is the highest stored iTransId plus one, so 1 for an empty table;
                // iTransId itself is left as it was.
                iSavedTransId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "select isnull(max(iTransId), 0) + 1 as iTransId from tPay_FacialRecognition")[0]["iTransId"]);
                CommonMethodsRepository.Query(sCompanyCode, "insert into tPay_FacialRecognition (iTransId, sDocNo, iEmpId, sRemarks) values (@p0, @p1, @p2, @p3)",
                    iSavedTransId, sDocNo, iEmpId, sRemarks);
            }
            SaveFiles((int)PayScreens.FacialRecognition, iSavedTransId);
            return 1;
        }
    }
}
