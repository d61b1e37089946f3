using Focus.HRMS.DS;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    public static class LayoutExtensions
    {
        /// <summary>
        /// The models of the screens that have one of their own.
        /// </summary>
        private static readonly Dictionary<PayScreens, Type> screenModels = new Dictionary<PayScreens, Type>
        {
            { PayScreens.FacialRecognition, typeof(FacialRecognitionModel) },
        };

        /// <summary>
        /// The RenderBase of the screen: its own model, or for a layout-driven screen (50000 and above) the model
        /// that saves to the tables its layout names.
        /// </summary>
        public static object GetScreenSpringObject(PayScreens screen)
        {
            Type modelType;
            if (screenModels.TryGetValue(screen, out modelType))
                return new RenderBase(modelType);
            if ((int)screen >= 50000)
                return new RenderBase(typeof(LayoutScreenModel));
            throw new ArgumentException("Screen " + (int)screen + " has no model to save its records");
        }
    }
}
