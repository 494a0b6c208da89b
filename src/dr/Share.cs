/*
 * Starts native sharing of text, or of text with an image, and returns a ShareStatus that the
 * caller polls. Only the private ShareStatusInternal subclass can change a status, so callers get
 * a read-only view. A new status starts as Error, so any early return reports failure with an
 * empty message.
 */
namespace dr
{
	using UnityEngine;
	using System;

	public class Share
	{
		public class ShareStatus
		{
			public enum Status
			{
				Sharing,
				Shared,
				Cancelled,
				Error,
			};

			public Status status
			{
				get { return m_status; }
			}

			public String errorMessage
			{
				get { return m_error; }
			}

			protected Status m_status = Status.Error;
			protected String m_error = String.Empty;
		}

		private class ShareStatusInternal : ShareStatus
		{
			internal void SetStatus(ShareStatus.Status s)
			{
				m_status = s;
			}

			internal void SetError(String error)
			{
				m_error = error;
			}
		}

		public static void Init()
		{
		}

		public static ShareStatus ShareMessage(String message)
		{
			var status = new ShareStatusInternal();

			if (String.IsNullOrEmpty(message))
				return status;

			DropCurrentSharing();

			NativeShare.Share(message, null, null, String.Empty);

			// Marked Shared as soon as the native call returns.
			status.SetStatus(ShareStatus.Status.Shared);
			m_currentSharing = status;

			return status;
		}

		public static ShareStatus ShareImage(String message, byte[] image, String url)
		{
			var status = new ShareStatusInternal();

			if (String.IsNullOrEmpty(message) || image == null)
				return status;

			DropCurrentSharing();

			// The temp file name is fixed, so each image share overwrites the previous one's file.
			String fileName = FileUtils.tempFolder + "/share_image.png";
			if (!FileUtils.SaveFile(fileName, image))
				return status;

			NativeShare.Share(message, fileName, url, String.Empty);

			status.SetStatus(ShareStatus.Status.Shared);

			return status;
		}

		/// <summary>
		/// A previous share still marked Sharing is failed with "unknown error" before it is
		/// forgotten.
		/// </summary>
		private static void DropCurrentSharing()
		{
			if (m_currentSharing == null)
				return;

			if (m_currentSharing.status == ShareStatus.Status.Sharing)
			{
				m_currentSharing.SetStatus(ShareStatus.Status.Error);
				m_currentSharing.SetError("unknown error");
			}
			m_currentSharing = null;
		}

		private static ShareStatusInternal m_currentSharing = null;
	}
}
