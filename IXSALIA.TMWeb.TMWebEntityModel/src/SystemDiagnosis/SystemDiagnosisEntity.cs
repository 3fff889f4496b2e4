/*
 * Stores a system diagnosis report as a tree of four tables: the report, its categories, and each
 * category's test cases and preconditions. The dto constructors build the whole tree at once, with
 * each level creating its children from the matching dto lists. ToDto walks the same tree back
 * into dtos. A null child list becomes an empty one in either direction, so consumers can
 * enumerate the result without a null check. Test cases and preconditions have no mapping methods
 * of their own; CategoryEntity builds and reads them inline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using IXSALIA.Library.Utils.Common;
using IXSALIA.TMWeb.TMWebModel.SystemDiagnosis;

namespace IXSALIA.TMWeb.TMWebEntityModel.SystemDiagnosis
{
    /// <summary>
    /// A stored system diagnosis report with its categories, test cases and preconditions.
    /// Deleting the report deletes its categories and, through them, their test cases and
    /// preconditions.
    /// </summary>
    [Table("SystemDiagnosis")]
    public class SystemDiagnosisEntity
    {
        public SystemDiagnosisEntity()
        {
        }

        /// <summary>
        /// Copies the header values and builds one new CategoryEntity per dto category; Id stays 0
        /// here.
        /// </summary>
        public SystemDiagnosisEntity(SystemDiagnosisDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Creation = dto.Creation;
            Completion = dto.Completion;
            UserId = dto.UserId;
            Result = dto.Result;
            // The new categories get no SystemDiagnosisId here. Entity Framework fills it from
            // their place in Categories when the graph is saved.
            Categories = dto.Categories?.Select(category => new CategoryEntity(category)).ToList() ?? new List<CategoryEntity>();
        }

        [Key]
        public long Id { get; set; }

        public DateTime Creation { get; set; }

        public DateTime Completion { get; set; }

        /// <summary>
        /// The user who started the diagnosis; null once that user is deleted.
        /// </summary>
        public long? UserId { get; set; }

        [ForeignKey(nameof(UserId))]
        public virtual User User { get; set; }

        public SystemDiagnosisResultType Result { get; set; }

        public virtual IList<CategoryEntity> Categories { get; set; } = new List<CategoryEntity>();

        /// <summary>
        /// Categories, test cases and preconditions are taken as far as they are loaded.
        /// </summary>
        public SystemDiagnosisDto ToDto()
        {
            // The dto is built from the stored values and gets no Id.
            return new SystemDiagnosisDto
            {
                Creation = Creation,
                Completion = Completion,
                UserId = UserId,
                Result = Result,
                Categories = Categories?.Select(category => category.ToDto()).ToList() ?? new List<CategoryResultsDto>()
            };
        }
    }

    /// <summary>
    /// Result of one diagnosis category.
    /// </summary>
    [Table("Category")]
    public class CategoryEntity
    {
        public CategoryEntity()
        {
        }

        /// <summary>
        /// Builds the category together with its children, so one call turns a whole category dto
        /// into entities.
        /// </summary>
        public CategoryEntity(CategoryResultsDto dto)
        {
            CheckUtils.EnsureNotNull(dto);

            Type = dto.Type;
            Result = dto.Result;
            // Test cases are created with only their type and result, and preconditions with only
            // their type and fulfilment. Their Id and CategoryId stay 0 until they are saved with
            // this category.
            TestCases = dto.TestCases?.Select(testCase => new TestCaseEntity { Type = testCase.Type, Result = testCase.Result }).ToList() ?? new List<TestCaseEntity>();
            Preconditions = dto.Preconditions?.Select(precondition => new CategoryPreconditionEntity { Type = precondition.Type, IsFulfilled = precondition.IsFulfilled }).ToList() ?? new List<CategoryPreconditionEntity>();
        }

        [Key]
        public long Id { get; set; }

        public long SystemDiagnosisId { get; set; }

        [ForeignKey(nameof(SystemDiagnosisId))]
        public virtual SystemDiagnosisEntity SystemDiagnosis { get; set; }

        public CategoryType Type { get; set; }

        public CategoryResultType Result { get; set; }

        public virtual IList<TestCaseEntity> TestCases { get; set; } = new List<TestCaseEntity>();

        public virtual IList<CategoryPreconditionEntity> Preconditions { get; set; } = new List<CategoryPreconditionEntity>();

        public CategoryResultsDto ToDto()
        {
            return new CategoryResultsDto
            {
                Type = Type,
                Result = Result,
                TestCases = TestCases?.Select(testCase => new TestCaseResultDto(testCase.Type) { Result = testCase.Result }).ToList() ?? Enumerable.Empty<TestCaseResultDto>(),
                Preconditions = Preconditions?.Select(precondition => new CategoryPreconditionDto { Type = precondition.Type, IsFulfilled = precondition.IsFulfilled }).ToList() ?? Enumerable.Empty<CategoryPreconditionDto>()
            };
        }
    }

    /// <summary>
    /// One test case result inside a category, created and read through CategoryEntity's
    /// constructor and ToDto.
    /// </summary>
    [Table("TestCase")]
    public class TestCaseEntity
    {
        [Key]
        public long Id { get; set; }

        public long CategoryId { get; set; }

        [ForeignKey(nameof(CategoryId))]
        public virtual CategoryEntity Category { get; set; }

        public TestCaseType Type { get; set; }

        public TestResultType Result { get; set; }
    }

    /// <summary>
    /// One precondition of a category and whether it was fulfilled, mapped through CategoryEntity.
    /// </summary>
    [Table("CategoryPrecondition")]
    public class CategoryPreconditionEntity
    {
        [Key]
        public long Id { get; set; }

        public long CategoryId { get; set; }

        [ForeignKey(nameof(CategoryId))]
        public virtual CategoryEntity Category { get; set; }

        public CategoryPreconditionType Type { get; set; }

        public bool IsFulfilled { get; set; }
    }
}
