<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.UserAccount.QueryUserGroup" %>
