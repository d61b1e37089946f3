namespace Focus.HRMS.DS
{
    /// <summary>
    /// The screens with a model of their own; layout-driven screens (50000 and above) are not listed.
    /// </summary>
    public enum PayScreens
    {
        Employee = 11,
        AttendancePosting = 20,
        FacialRecognition = 9440,
    }
}
