using Focus.HRMS.DS;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// How a screen is saved: the model its records are posted into, which saves itself.
    /// </summary>
    public class RenderBase
    {
        public RenderBase(Type modelType)
        {
            this.modelType = modelType;
        }

        /// <summary>
        /// The screen's model, a FormBase.
        /// </summary>
        public Type modelType { get; private set; }

        public List<HeaderExtraFieldsDS> lstHeaderExtraFieldsDS { get; set; }

        /// <summary>
        /// Saves the filled model; 1 when it is saved.
        /// </summary>
        public int getSave(object model)
        {
            return ((FormBase)model).Save();
        }
    }
}
