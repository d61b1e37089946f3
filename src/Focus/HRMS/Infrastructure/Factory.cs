/*
 * Creates services and repositories by name so callers need not construct them. Each GetObject
 * call builds a new instance, either through the parameterless lambda stored under the name or,
 * for the types table, through reflection with the caller's constructor arguments. The
 * parameterless GetObject<T>() takes the name from T, so asking for an interface gives the class
 * registered under its name without the leading I. Both tables are filled once when the class
 * loads and are only read afterwards.
 */
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.Infrastructure
{
    /// <summary>
    /// Named registry of the program's services and repositories.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// Each entry is a lambda, so a fresh object is created on every lookup and none is shared
        /// between callers. Keys match the class names except "cPay_PageViewFieldRepository", which
        /// must be asked for by that exact name.
        /// </summary>
        private static readonly Dictionary<string, Func<object>> registry = new Dictionary<string, Func<object>>
        {
            { "CommonMethodsRepository", () => new CommonMethodsRepository() },
            { "FileSysDBService", () => new FileSysDBService() },
            { "GeneralService", () => new GeneralService() },
            { "EmployeeRepository", () => new EmployeeRepository() },
            { "ComponentsRepository", () => new ComponentsRepository() },
            { "DailyPayrollService", () => new DailyPayrollService() },
            { "ImportRepository", () => new ImportRepository() },
            { "LeaveApplicationService", () => new LeaveApplicationService() },
            { "SwipeCardService", () => new SwipeCardService() },
            { "Api_TransactionService", () => new Api_TransactionService() },
            { "LayoutService", () => new LayoutService() },
            { "FieldsService", () => new FieldsService() },
            { "cPay_PageViewFieldRepository", () => new PageViewFieldRepository() },
            { "LayoutRepository", () => new LayoutRepository() },
            { "ComponentsService", () => new ComponentsService() },
            { "DashboardRepository", () => new DashboardRepository() },
            { "PayBatchRepository", () => new PayBatchRepository() },
            { "LeaveApplicationRepository", () => new LeaveApplicationRepository() },
            { "PayFrequency_PeriodRepository", () => new PayFrequency_PeriodRepository() },
            { "Leave_DetailsRepository", () => new Leave_DetailsRepository() },
            { "LeavesPreferenceService", () => new LeavesPreferenceService() },
            { "CandidateService", () => new CandidateService() },
            { "InitiateTrainingEvaluationRepository", () => new InitiateTrainingEvaluationRepository() },
            { "AuthorizationFlowService", () => new AuthorizationFlowService() },
            { "TagDetailsRepository", () => new TagDetailsRepository() },
            { "OTFormRepository", () => new OTFormRepository() },
            { "ShiftDailyAssignment_DetailsRepository", () => new ShiftDailyAssignment_DetailsRepository() },
            { "PayGroup_DetailsRepository", () => new PayGroup_DetailsRepository() },
            { "Priority_OverTimeRepository", () => new Priority_OverTimeRepository() },
            { "SwipeCard_DetailsRepository", () => new SwipeCard_DetailsRepository() },
            { "EtdsMappingFieldsRepository", () => new EtdsMappingFieldsRepository() },
            { "SwipeCardRepository", () => new SwipeCardRepository() },
            { "ShiftAssignmentService", () => new ShiftAssignmentService() },
            { "ShiftMastersService", () => new ShiftMastersService() },
            { "SeetingsService", () => new SeetingsService() },
            { "ListMasterService", () => new ListMasterService() },
            { "ETDSService", () => new ETDSService() },
            { "EmployeeService", () => new EmployeeService() },
            { "ImportService", () => new ImportService() },
            { "LoanService", () => new LoanService() },
            { "SystemParametersService", () => new SystemParametersService() },
            { "PayFrequencyService", () => new PayFrequencyService() },
            { "MonthlyInputService", () => new MonthlyInputService() },
            { "MessageBoardService", () => new MessageBoardService() },
            { "EarningService", () => new EarningService() },
            { "DailyPayrollRepository", () => new DailyPayrollRepository() },
        };

        /// <summary>
        /// Creates the object registered under the given name.
        /// </summary>
        public static T GetObject<T>(string name)
        {
            Func<object> create;
            if (!registry.TryGetValue(name, out create))
                throw new KeyNotFoundException("No object is registered under the name " + name);
            // The cast throws InvalidCastException when the registered object is not a T.
            return (T)create();
        }

        /// <summary>
        /// These names are separate from the registry above, so each name works with only one of
        /// the named GetObject overloads.
        /// </summary>
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
        {
            { "EmployeeTranPromoIncreamentService", typeof(EmployeeTranPromoIncreamentService) },
        };

        /// <summary>
        /// Creates the object registered under the given name with the given constructor arguments.
        /// </summary>
        public static T GetObject<T>(string name, object[] args)
        {
            Type type;
            if (!types.TryGetValue(name, out type))
                throw new KeyNotFoundException("No object is registered under the name " + name);
            // Activator picks the public constructor that fits args and throws when none fits.
            return (T)Activator.CreateInstance(type, args);
        }

        /// <summary>
        /// Creates the object registered under the name of T (of an interface, without its leading I).
        /// </summary>
        public static T GetObject<T>()
        {
            string name = typeof(T).Name;
            return GetObject<T>(typeof(T).IsInterface && name.StartsWith("I") ? name.Substring(1) : name);
        }
    }
}
