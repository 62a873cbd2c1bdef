<%@ Page Language="C#" AutoEventWireup="false" Inherits="Portal.Admin.Overview" %>
