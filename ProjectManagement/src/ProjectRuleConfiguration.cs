/*
 * Attaches a preprocessor rule and a validation rule to Project only. The other entities get no
 * rules here.
 */
using CelloSaaS.Rules.Execution;
using ProjectManagement.Model;

namespace ProjectManagement
{
    public class ProjectRuleConfiguration : IRuleConfigurator
    {
        public void Configure(RuleConfig configObj)
        {
            configObj.EntityRules.Add<Project>().WithPreprocessorRule().WithValidationRule();
        }
    }
}
