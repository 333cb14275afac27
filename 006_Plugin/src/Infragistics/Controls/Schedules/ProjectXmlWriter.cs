using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Writes a project in the Microsoft Project XML format: its dates, its tasks (outline, dates, durations, progress, constraints,
	/// predecessor links) and its resources with their assignments. Dates are written in the time zone of the project's calculations.
	/// </summary>
	internal static class ProjectXmlWriter
	{
		private const string Namespace = "http://schemas.microsoft.com/project";
		private const string DateFormat = "yyyy-MM-ddTHH:mm:ss";

		internal static void Write(Project project, Stream stream)
		{
			CoreUtilities.ValidateNotNull(project, "project");
			CoreUtilities.ValidateNotNull(stream, "stream");

			TimeZoneToken token = project.CalculationTimeZoneToken;
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false };

			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				writer.WriteStartDocument(true);
				writer.WriteStartElement("Project", Namespace);

				writer.WriteElementString("Name", Namespace, project.RootTask.TaskName ?? string.Empty);
				writer.WriteElementString("ScheduleFromStart", Namespace, project.IsScheduledFromStart ? "1" : "0");
				WriteDate(writer, "StartDate", project.Start, token);
				WriteDate(writer, "FinishDate", project.Finish, token);

				writer.WriteStartElement("Tasks", Namespace);

				foreach (ProjectTask task in project.RootTask.GetDescendantsAndSelf())
					WriteTask(writer, task, token);

				writer.WriteEndElement();

				ProjectResource[] resources = project.ResourceItems.ToArray();

				writer.WriteStartElement("Resources", Namespace);

				for (int i = 0; i < resources.Length; i++)
				{
					writer.WriteStartElement("Resource", Namespace);
					writer.WriteElementString("UID", Namespace, (i + 1).ToString(CultureInfo.InvariantCulture));
					writer.WriteElementString("ID", Namespace, (i + 1).ToString(CultureInfo.InvariantCulture));
					writer.WriteElementString("Name", Namespace, resources[i].DisplayName ?? resources[i].UniqueId ?? string.Empty);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();

				writer.WriteStartElement("Assignments", Namespace);
				int assignmentId = 1;

				foreach (ProjectTask task in project.RootTask.GetDescendantsAndSelf().Where(t => t.HasResources))
				{
					foreach (ProjectTaskResource taskResource in task.Resources)
					{
						int index = Array.FindIndex(resources, r => r.UniqueId == taskResource.ResourceId);

						if (index < 0)
							continue;

						writer.WriteStartElement("Assignment", Namespace);
						writer.WriteElementString("UID", Namespace, (assignmentId++).ToString(CultureInfo.InvariantCulture));
						writer.WriteElementString("TaskUID", Namespace, GetUid(task));
						writer.WriteElementString("ResourceUID", Namespace, (index + 1).ToString(CultureInfo.InvariantCulture));
						writer.WriteEndElement();
					}
				}

				writer.WriteEndElement();

				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
		}

		private static void WriteTask(XmlWriter writer, ProjectTask task, TimeZoneToken token)
		{
			writer.WriteStartElement("Task", Namespace);

			writer.WriteElementString("UID", Namespace, GetUid(task));
			writer.WriteElementString("ID", Namespace, GetUid(task));
			writer.WriteElementString("Name", Namespace, task.TaskName ?? string.Empty);
			writer.WriteElementString("Active", Namespace, task.IsActive ? "1" : "0");
			writer.WriteElementString("Manual", Namespace, task.IsManual ? "1" : "0");
			writer.WriteElementString("OutlineLevel", Namespace, task.OutlineLevel.ToString(CultureInfo.InvariantCulture));
			writer.WriteElementString("Summary", Namespace, task.IsSummary ? "1" : "0");
			writer.WriteElementString("Milestone", Namespace, task.IsMilestone ? "1" : "0");
			writer.WriteElementString("Critical", Namespace, task.IsCritical ? "1" : "0");

			if (task.CalculatedStart != null)
				WriteDate(writer, "Start", task.CalculatedStart.Value, token);

			if (task.CalculatedFinish != null)
				WriteDate(writer, "Finish", task.CalculatedFinish.Value, token);

			writer.WriteElementString("Duration", Namespace, XmlConvert.ToString(task.ScheduledDuration.Duration));
			writer.WriteElementString("Estimated", Namespace, task.IsEstimated ? "1" : "0");
			writer.WriteElementString("PercentComplete", Namespace, ((int)Math.Round(task.PercentComplete)).ToString(CultureInfo.InvariantCulture));

			if (task.ActualStart != null)
				WriteDate(writer, "ActualStart", task.ActualStart.Value, token);

			if (task.ActualFinish != null)
				WriteDate(writer, "ActualFinish", task.ActualFinish.Value, token);

			writer.WriteElementString("ConstraintType", Namespace, ((int)task.ConstraintType).ToString(CultureInfo.InvariantCulture));

			if (task.ConstraintDate != null)
				WriteDate(writer, "ConstraintDate", task.ConstraintDate.Value, token);

			if (task.Deadline != null)
				WriteDate(writer, "Deadline", task.Deadline.Value, token);

			if (!string.IsNullOrEmpty(task.Notes))
				writer.WriteElementString("Notes", Namespace, task.Notes);

			ProjectTaskDependencyCollection predecessors = task.GetDependenciesIfAllocated(true);

			if (predecessors != null)
			{
				foreach (ProjectTaskDependency dependency in predecessors)
				{
					writer.WriteStartElement("PredecessorLink", Namespace);
					writer.WriteElementString("PredecessorUID", Namespace, GetUid(dependency.From));
					writer.WriteElementString("Type", Namespace, GetLinkType(dependency.Link).ToString(CultureInfo.InvariantCulture));

					// the lag is in tenths of minutes
					writer.WriteElementString("LinkLag", Namespace, ((long)Math.Round(dependency.Lag.Duration.TotalMinutes * 10)).ToString(CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
			}

			writer.WriteEndElement();
		}

		// the link types of the format: 0 finish-finish, 1 finish-start, 2 start-finish, 3 start-start
		private static int GetLinkType(ProjectTaskLinkType link)
		{
			switch (link)
			{
				case ProjectTaskLinkType.FinishToFinish:
					return 0;
				case ProjectTaskLinkType.StartToFinish:
					return 2;
				case ProjectTaskLinkType.StartToStart:
					return 3;
				default:
					return 1;
			}
		}

		private static string GetUid(ProjectTask task)
		{
			return task.Id.ToString(CultureInfo.InvariantCulture);
		}

		private static void WriteDate(XmlWriter writer, string name, DateTime utc, TimeZoneToken token)
		{
			writer.WriteElementString(name, Namespace, ScheduleUtilities.ConvertFromUtc(token, utc).ToString(DateFormat, CultureInfo.InvariantCulture));
		}
	}
}
