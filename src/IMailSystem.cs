/*
 * Defines the mail contract: a title list, the current mail, a settable new-mail flag, a change
 * notification, and requests to list and read mail.
 */
using System;
using System.Collections.Generic;

public interface IMailSystem
{
	List<MailTitle> MailList
	{
		get;
	}

	MailInfo CurMail
	{
		get;
	}

	MailTitle CurMailTiel
	{
		get;
	}

	bool HasNewMail
	{
		get;
		set;
	}

	Action MailChangeEvent
	{
		get;
		set;
	}

	void ReqMailList();

	void ReadMail(uint id, OnCmdComplete handler);

	MailTitle GetMailById(uint id);

	bool HasUnreadMail();
}
