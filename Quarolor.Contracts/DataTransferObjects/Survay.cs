/*
 * Survey questions, their answer options and one chosen answer. CreatedDate orders questions
 * newest first and gives their age text. An answer pairs a question Id with an option Id.
 */
using System;

namespace Quarolor.Contracts.DataTransferObjects.Survay
{
    public class SurvayQuestionDTO
    {
        public int Id { get; set; }
        public string Question { get; set; }
        public bool IsAnswered { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class OptionDTO
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }

    public class SurvayAnswerDTO
    {
        public int QuestionId { get; set; }
        /// <summary>
        /// One of the Ids returned for the question named by QuestionId.
        /// </summary>
        public int OptionId { get; set; }
    }
}
