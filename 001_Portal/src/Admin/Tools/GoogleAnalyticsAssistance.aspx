<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Tools.GoogleAnalyticsAssistance" %>
